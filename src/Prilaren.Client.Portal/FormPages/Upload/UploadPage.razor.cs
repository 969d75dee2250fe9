/*
 * Code-behind for an upload page that sends selected files to the form client, deletes uploaded
 * files, lets admins merge a section's files, and submits the documents to move the folder's
 * progress forward. The busy flag is not stored here: IsBusy reads and writes the cascading
 * MainLayout's flag, so the page and the layout share it. UploadFile, DeleteFile and MergeFiles
 * return early while busy, while Submit sets the flag without checking. Each method clears the
 * flag in a finally block. After each change to Store.Files or the folder statuses, the store is
 * written back through Services.Users.UpdateStoreToLocalStorage.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Logging;

using Jacko1394.Extensions;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.FormPages.Upload
{
    using Progress = Prilaren.Abstractions.Progress;

    public partial class UploadPage
    {
        /// <summary>
        /// Holds the most recent merge result and starts as an empty FileDto rather than null.
        /// </summary>
        public FileDto MergedFile { get; private set; } = new FileDto();

        /// <summary>
        /// Supplied by the enclosing layout. IsBusy dereferences it directly, so it must be present
        /// before any action runs.
        /// </summary>
        [CascadingParameter]
        MainLayoutRevised MainLayout { get; set; }

        public override bool IsBusy
        {
            get { return MainLayout.IsBusy; }
            set { MainLayout.IsBusy = value; }
        }

        protected override void OnInitialized()
        {
            // Records Upload as the current page route in the state store before base
            // initialisation runs.
            Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Upload));
            base.OnInitialized();
        }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads each selected file fully into memory and uploads it to the given section's
        /// category. The returned FileDto is then added to the matching section in the store.
        /// </summary>
        public async Task UploadFile(InputFileChangeEventArgs e, FileSectionDto section)
        {
            if (IsBusy)
            {
                await Services.App.DisplayMessage("Already uploading.", OkayLevel.Warning);
                return;
            }

            IsBusy = true;

            try
            {
                // Rejects the whole batch before reading any file. The finally block still clears
                // the busy flag on this early return.
                if (e.FileCount > 10)
                {
                    await Services.App.DisplayMessage("Please upload no more than 10 files at a time.", OkayLevel.Warning);
                    return;
                }

                // The limit of 10 matches the check above. GetMultipleFiles throws if more files
                // than the maximum are selected, so the two numbers must change together.
                foreach (var file in e.GetMultipleFiles(10))
                {
                    // The per-file try means one failed file is reported and the loop continues
                    // with the rest.
                    try
                    {
                        byte[] bytes;
                        // OpenReadStream throws IOException once more than UploadSizeLimit bytes
                        // are read, which is why IOException is handled as "too large" below.
                        using (var stream = file.OpenReadStream(ReviveConstants.UploadSizeLimit))
                        {
                            bytes = await stream.AsByteArrayAsync(CancellationToken.None);
                        }

                        var upload = new UploadFileDto()
                        {
                            Category = section.Category,
                            CategoryIdentifier = section.CategoryIdentifier,
                            DisplayFileName = file.Name,
                            Data = bytes
                        };

                        var result = await Services.AppFormClient.UploadFile(upload);

                        // The section is looked up in the store by Category and CategoryIdentifier
                        // rather than using the argument, so the stored copy is the one updated. A
                        // null result or no matching section produces only a log warning and no
                        // user message.
                        if (result != null && (Store.Files.FileSections.FirstOrDefault(x => x.Category == upload.Category && x.CategoryIdentifier == upload.CategoryIdentifier) is FileSectionDto matchedSection))
                        {
                            matchedSection.Files.Add(result);
                            // Persists after every successful file, so earlier uploads are kept
                            // even if a later file fails.
                            await Services.Users.UpdateStoreToLocalStorage();
                            await Services.App.DisplayMessage($"Successfully uploaded: {file.Name}", OkayLevel.Success);
                        }
                        else
                        {
                            Services.Logger.LogWarning("File was unsuccesfully linked to Category. {File}", file.Name);
                        }
                    }
                    catch (IOException ex)
                    {
                        await Services.App.DisplayMessage(ex, $"File too large, please try again with a smaller file <50MB.", OkayLevel.Warning);
                    }
                    catch (Exception ex)
                    {
                        await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches errors raised outside the per-file handlers, such as a failing message
                // display.
                await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;   
            }
        }

        /// <summary>
        /// Returns without a message when busy. The server delete runs first, so if it throws, the
        /// local store keeps the file.
        /// </summary>
        public async Task DeleteFile(FileDto file)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                await Services.AppFormClient.DeleteFile(file);
                // Removes the file from every section that contains it. Sections without it are
                // unchanged.
                Store.Files.FileSections.ForEach(x => x.Files.Remove(file));
                await Services.Users.UpdateStoreToLocalStorage();
            }
            catch (Exception ex)
            {
                await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks the admin role on the client, asks the admin client to merge the section, appends
        /// the merged file to that section, and opens its link in a new tab.
        /// </summary>
        public async Task MergeFiles(FileSectionDto fileSection)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (!Services.JwtStore.GetCurrentUser().IsInRole("admin"))
                {
                    await Services.App.DisplayMessage($"You do not have permission to merge documents.", OkayLevel.Success);
                    return;
                }

                var mergedFile = await Services.AdminClient.MergeFiles(fileSection);
                MergedFile = mergedFile;
                fileSection.Files.Add(MergedFile);
                await Services.Users.UpdateStoreToLocalStorage();

                // GetLink can return null, in which case a warning is shown instead of opening a
                // tab.
                var mergedLink = MergedFile.GetLink(true);
                if (mergedLink == null)
                {
                    await Services.App.DisplayMessage("No Link", OkayLevel.Warning);
                }
                else
                {
                    await Services.Javascript.OpenInNewTab(mergedLink);
                }
            }
            catch (Exception ex)
            {
                await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Local statuses change only while the current folder status is UploadingDocuments.
        /// Otherwise it just shows a message. In both cases it navigates to the progress page,
        /// unless the required-section check fails or an exception is caught.
        /// </summary>
        public async Task Submit()
        {
            try
            {
                IsBusy = true;

                if (Store.CurrentFolderStatus == Progress.UploadingDocuments)
                {
                    // Enforced only in production and only for non-admins. A section whose
                    // IsRequired is null counts as not required.
                    if (Environment.IsProduction() && !Services.JwtStore.GetCurrentUser().IsInRole("admin") && Store.Files.FileSections.Where(x => x.IsRequired.GetValueOrDefault() && x.Files.Count == 0).Any())
                    {
                        await Services.App.DisplayMessage("Please provide documents for each required upload section", OkayLevel.Error);
                        return;
                    }

                    await Services.AppFormClient.SubmitDocuments();

                    // If Contact is null, the server submission has still happened, but no local
                    // status changes are made or persisted.
                    var status = Store.Contact?.FolderStatuses.FirstOrDefault(x => x.Progress == Progress.UploadingDocuments);
                    if (status != null)
                    {
                        // Demotes every Current entry so that only the status chosen below ends up
                        // Current.
                        foreach (var item in Store.Contact.FolderStatuses.Where(x => x.State == State.Current))
                        {
                            item.State = State.Past;
                        }

                        status.State = State.Past;
                        status.When = DateTime.Now;


                        // The next step depends on the default solution: SelfAdmin moves to
                        // ThirdPartyRequest, and any other value moves to Email.
                        if (Store.FormData.DefaultSolution == ReviveSuggestion.SelfAdmin)
                        {
                            status = Store.Contact.FolderStatuses.FirstOrDefault(x => x.Progress == Progress.ThirdPartyRequest);
                        }
                        else
                        {
                            status = Store.Contact.FolderStatuses.FirstOrDefault(x => x.Progress == Progress.Email);
                        }

                        if (status == null)
                        {
                            // Falls back to the first Upcoming status. First throws if there is
                            // none, and the outer catch then reports the error after earlier
                            // states have already been changed in memory.
                            status = Store.Contact.FolderStatuses.First(x => x.State == State.Upcoming);
                        }
                        
                        status.State = State.Current;
                        status.When = DateTime.Now;

                        await Services.Users.UpdateStoreToLocalStorage();
                    }
                }
                else
                {
                    await Services.App.DisplayMessage("Supporting Documents already uploaded.", OkayLevel.Success);
                }
                
                await Services.App.NavigateToPageAsync("progress");
            }
            catch (Exception ex)
            {
                await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Hands out DeleteFile only when the current folder status allows deletion. Otherwise it
        /// returns null, so no delete handler is available.
        /// </summary>
        private Func<FileDto, Task>? GetDeleteIfAdminAllowed()
        {
            if (Services.Users.Store.CurrentFolderStatus.IsStateAllowingFileDeletion())
                return DeleteFile;
            return null;
        }
    }
}
