/*
 * Connects a FluentValidation validator to a Blazor EditContext. Placed inside an EditForm, the
 * component takes the cascading EditContext and resolves the validator from dependency injection,
 * or creates it through its parameterless constructor. It then subscribes to field-change and
 * validation-request events. Each event runs the validator over the whole model, maps each error's
 * property path to a FieldIdentifier, writes the messages into a ValidationMessageStore owned by
 * this component and signals the EditContext. OnInitialized must run before any event or public
 * method, since it sets the validator, the store and the handlers. When a run reports no errors,
 * ValidationResultCallback is invoked.
 */
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;


namespace Prilaren.Client.Portal.FormViewModels
{
    public class FluentValidator<TValidator> : ComponentBase, IDisposable
        where TValidator : IValidator
    {
        /// <summary>
        /// The handlers are kept in fields so Dispose can remove the same delegate instances that
        /// OnInitialized added.
        /// </summary>
        private EventHandler<FieldChangedEventArgs> _fieldChangedHandler;
        private EventHandler<ValidationRequestedEventArgs> _validationRequestedHandler;

        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        private TValidator Validator { get; set; }

        [CascadingParameter]
        private EditContext EditContext { get; set; }

        private ValidationMessageStore Messages { get; set; }

        private void CreateValidationMessageStore()
        {
            Messages = new ValidationMessageStore(EditContext);
        }

        [Parameter]
        public EventCallback ValidationResultCallback { get; set; }

        protected override void OnInitialized()
        {
            var validator = ServiceProvider.GetService<TValidator>();

            // Activator is the fallback when no validator is registered, so TValidator then needs
            // a public parameterless constructor or this line throws.
            Validator = validator != null ? validator : Activator.CreateInstance<TValidator>();
            CreateValidationMessageStore();

            _fieldChangedHandler = (sender, eventArgs) =>
            {
                // The sender is the EditContext that raised the event, which is the cascaded one
                // this component subscribed to.
                ValidateField((EditContext)sender, Messages, eventArgs.FieldIdentifier);
            };

            _validationRequestedHandler = (sender, eventArgs) =>
            {
                ValidateModel((EditContext)sender, Messages);
            };

            EditContext.OnFieldChanged += _fieldChangedHandler;
            EditContext.OnValidationRequested += _validationRequestedHandler;
        }

        public void Dispose()
        {
            // Clearing removes only the messages this store added, and unsubscribing stops the
            // disposed component from reacting to the form.
            Messages.Clear();
            EditContext.OnFieldChanged -= _fieldChangedHandler;
            EditContext.OnValidationRequested -= _validationRequestedHandler;
        }

        private void ValidateModel(EditContext editContext, ValidationMessageStore Messages)
        {
            var context = new ValidationContext<object>(editContext.Model);
            ValidationResult validationResult = Validator.Validate(context);

            // Full-form validation clears every message in this store first, so fixed errors
            // disappear before the current ones are added again.
            Messages.Clear();

            foreach (var error in validationResult.Errors)
            {
                var fieldIdentifier = ToFieldIdentifier(editContext, error.PropertyName);
                Messages.Add(fieldIdentifier, error.ErrorMessage);
            }

            // This makes ValidationMessage and ValidationSummary components re-read the messages
            // and re-render.
            editContext.NotifyValidationStateChanged();

            if (validationResult.Errors.Count == 0)
                ValidationResultCallback.InvokeAsync();
        }

        private static readonly char[] separators = new[] { '.', '[' };

        private static FieldIdentifier ToFieldIdentifier(EditContext editContext, string propertyPath)
        {
            // This method parses a path like "SomeProp.MyCollection[123].ChildProp"
            // and returns a FieldIdentifier which is an (instance, propName) pair.
            // For example it would return the pair (MyCollection[123], "ChildProp").
            // It traverses as far into the propertyPath as it can go until it finds
            // any null instance.

            var model = editContext.Model;

            while (true)
            {
                // For "Address.Lines[2].Text", "Address" is read as a property first, and then
                // "Lines". That leaves "2].Text", whose token "2]" loses its bracket and indexes
                // the collection. The remaining "Text" has no separator, so it becomes the field
                // name on that element.
                var nextTokenEnd = propertyPath.IndexOfAny(separators);
                if (nextTokenEnd < 0)
                {
                    return new FieldIdentifier(model, propertyPath);
                }

                var nextToken = propertyPath.Substring(0, nextTokenEnd);
                propertyPath = propertyPath.Substring(nextTokenEnd + 1);

                object newModel = null;
                if (nextToken.EndsWith("]", StringComparison.OrdinalIgnoreCase))
                {
                    nextToken = nextToken.Substring(0, nextToken.Length - 1);
                    // Collections are reached through their "Item" indexer property, and only its
                    // first index parameter is used.
                    var prop = model.GetType().GetProperty("Item");
                    var indexerType = prop.GetIndexParameters()[0].ParameterType;
                    // Convert.ChangeType turns the text "2" into the int 2 for a list indexer, or
                    // keeps it a string for a string-keyed indexer.
                    var indexerValue = Convert.ChangeType(nextToken, indexerType);
                    newModel = prop.GetValue(model, new object[] { indexerValue });
                }
                else
                {
                    var prop = model.GetType().GetProperty(nextToken);
                    if (prop == null)
                    {
                        throw new InvalidOperationException($"Could not find property named {nextToken} on object of type {model.GetType().FullName}.");
                    }
                    newModel = prop.GetValue(model);
                }

                // A null value stops the walk, and the error is reported against the last non-null
                // instance under the token's name. For an index, that name is the bare index text.
                if (newModel == null)
                {
                    // This is as far as we can go
                    return new FieldIdentifier(model, nextToken);
                }

                model = newModel;
            }
        }

        /// <summary>
        /// The whole validator still runs, but only errors whose mapped identifier equals the
        /// changed field are kept. FieldIdentifier equality compares both the model instance and
        /// the field name, so messages on other fields are left untouched.
        /// </summary>
        private void ValidateField(EditContext editContext, ValidationMessageStore Messages, in FieldIdentifier fieldIdentifier)
        {
            var context = new ValidationContext<object>(editContext.Model);
            ValidationResult validationResult = Validator.Validate(context);
            Messages.Clear(in fieldIdentifier);

            foreach (var error in validationResult.Errors)
            {
                var fieldIdentifierBis = ToFieldIdentifier(editContext, error.PropertyName);

                if (fieldIdentifierBis.Equals(fieldIdentifier))
                {
                    Messages.Add(fieldIdentifier, error.ErrorMessage);
                }
            }

            editContext.NotifyValidationStateChanged();

            // The callback fires when the whole model is valid, not only this field.
            if (validationResult.Errors.Count == 0)
                ValidationResultCallback.InvokeAsync();
        }

        public bool Validate()
        {
           // This raises OnValidationRequested, which runs ValidateModel through the handler. It
           // returns true only when the EditContext holds no messages from any store.
           return EditContext.Validate();
        }

        /// <summary>
        /// Lets a parent validate a single field on demand, for example one that was set without
        /// going through an input component.
        /// </summary>
        public void ValidateField(FieldIdentifier fieldIdentifier)
        {
            ValidateField(EditContext, Messages, fieldIdentifier);
        }
    }
}
