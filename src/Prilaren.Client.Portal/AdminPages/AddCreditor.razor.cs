/*
 * Runs a three-step creditor dialog: Validate checks the current step's validator, then reports
 * failure, advances through Next, or on the last step closes the dialog with the filled
 * AddCreditorDto. Next and Back swap the visible panels and buttons through JavaScript calls on
 * element ids built from step, so step must stay within 1..maxSteps.
 */
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.FormViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using System.Diagnostics.CodeAnalysis;

namespace Prilaren.Client.Portal.AdminPages
{
    public partial class AddCreditor
    {

        [CascadingParameter] MudDialogInstance? MudDialog { get; set; }
        async Task Validate()
        {
            // Each step has its own validator, and a step outside 1..3 throws instead of counting
            // as a pass.
            bool success = step switch
            {
                1 => ValidationStep1.Validate(),
                2 => ValidationStep2.Validate(),
                3 => ValidationStep3.Validate(),
                _ => throw new ReviveException($"Unknown Step")
            };

            logger.LogInformation(step.ToString());

            if (!success)
            {
                // The step is not changed on failure, so the same panel stays open for correction.
                await app.DisplayMessage("Validation Failed", Prilaren.Client.Models.OkayLevel.Error);             
            }
            else if (step != maxSteps)
            {
                await Next();
            }
            else if (step == maxSteps)
            {
                // The caller receives AddCreditorModel as the dialog result only after step 3
                // passes.
                MudDialog?.Close(DialogResult.Ok(AddCreditorModel));
            }
        }

        async Task Next()
        {          
            // For example, step 1 fades out addCreditorStep1, and after the delay addCreditorStep2
            // fades in.
            await JS.InvokeVoidAsync("fadeOut", $"addCreditorStep{step}", animationDelay);
            step++;
            await Task.Delay(animationDelay);
            await JS.InvokeVoidAsync("fadeIn", $"addCreditorStep{step}", animationDelay);

            await JS.InvokeVoidAsync("show", "addCreditorBack");
            // On the final step Submit replaces Next, so Validate closes the dialog.
            if (step == maxSteps)
            {
                await JS.InvokeVoidAsync("hide", "addCreditorNext");
                await JS.InvokeVoidAsync("show", "addCreditorSubmit");
            }
        }

        async Task Back()
        {
            await JS.InvokeVoidAsync("fadeOut", $"addCreditorStep{step}", animationDelay);
            step--;
            await Task.Delay(animationDelay);
            await JS.InvokeVoidAsync("fadeIn", $"addCreditorStep{step}", animationDelay);

            // Going back always leaves the last step, so Submit is hidden and Next shown again.
            await JS.InvokeVoidAsync("hide", "addCreditorSubmit");
            await JS.InvokeVoidAsync("show", "addCreditorNext");
            if (step == 1)
            {
                await JS.InvokeVoidAsync("hide", "addCreditorBack");
            }
        }

        void Cancel() => MudDialog?.Cancel();

        [Inject] IApplicationService app { get; set; }
        [Inject] ILogger<AddCreditor> logger { get; set; }
        [Inject] IJSRuntime JS { get; set; }

        AddCreditorDto AddCreditorModel { get; } = new AddCreditorDto();
        int step = 1;
        /// <summary>
        /// These are static, so every AddCreditor instance shares the same validator objects.
        /// </summary>
        [AllowNull] public static FluentValidator<AddCreditorValidatorStep1> ValidationStep1 { get; set; } = new();
        [AllowNull] public static FluentValidator<AddCreditorValidatorStep2> ValidationStep2 { get; set; } = new();
        [AllowNull] public static FluentValidator<AddCreditorValidatorStep3> ValidationStep3 { get; set; } = new();

        const int maxSteps = 3;
        /// <summary>
        /// This is in milliseconds and sets both the JS animation length and the pause between
        /// fade-out and fade-in.
        /// </summary>
        const byte animationDelay = 250;
    }
}
