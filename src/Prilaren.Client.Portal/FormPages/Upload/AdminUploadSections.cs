/*
 * Renders the admin upload sections of the current user's files as UploadSection components, and
 * renders nothing unless the current user holds the admin role. Each section gets a display name
 * from AdminUploads.GetAdminFileName. A section is kept only if that name matches FilterPrefix and
 * its category is one of AdminCategories other than AdminBalanceFileExemptFromUpload, and the kept
 * sections are ordered by name. The upload and merge callbacks pass from the parent unchanged, but
 * the delete callback is withheld when the folder status forbids deletion.
 */
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace Prilaren.Client.Portal.FormPages.Upload
{
    public class AdminUploadSections : ComponentBase
    {
        [Inject]
        public required AllServices Services { get; set; }

        [Parameter]
        public Func<InputFileChangeEventArgs, FileSectionDto, Task> UploadFileFunction { get; set; } = default!;

        [Parameter]
        public Func<FileDto, Task> DeleteFileFunction { get; set; } = default!;

        [Parameter]
        public Func<FileSectionDto, Task> MergeFilesFunction { get; set; } = default!;

        [Parameter]
        public string? FilterPrefix { get; set; }

        /// <summary>
        /// Returns null instead of DeleteFileFunction when CurrentFolderStatus disallows deletion,
        /// so each UploadSection gets no delete action on that render.
        /// </summary>
        private Func<FileDto, Task>? GetDeleteIfAllowed()
        {
            if (!Services.Users.Store.CurrentFolderStatus.IsStateAllowingFileDeletion()) return null;

            return DeleteFileFunction;
        }

        /// <summary>
        /// Gives the identifier's one-based position among SupportingDocument sections only, in
        /// store order. For example, the third such section yields 3, and a missing identifier
        /// yields FindIndex's -1 plus 1, so 0.
        /// </summary>
        private int GetCurrentIndex(string categoryIdentifier)
        {
            var fileSections = Services.Users.Store.Files.FileSections.Where(x => x.Category == FileTypeCategory.SupportingDocument).ToList();

            return fileSections.FindIndex(x => x.CategoryIdentifier == categoryIdentifier) + 1;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {


            if (Services.JwtStore.GetCurrentUser().IsInRole("admin"))
            {
                // AdminOtherWorkpaper sections get the placeholder name zzzz, which places them
                // after the named sections in the ordering, and FilterPrefix is compared against
                // that placeholder for them. Other sections pass the first file's DisplayFileName,
                // or an empty string when the section has no files, along with GetCurrentIndex's
                // position.
                foreach (var item in Services.Users.Store.Files.FileSections
                    .Select(x => new
                    {
                        File = x,
                        FileName = x.Category == FileTypeCategory.AdminOtherWorkpaper
                            ? "zzzz"
                            : AdminUploads.GetAdminFileName(x.Category, x.CategoryIdentifier, Services.Users.Store.FormData,
                                x.Files.FirstOrDefault()?.DisplayFileName ?? string.Empty, GetCurrentIndex(x.CategoryIdentifier))
                    })
                    .Where(x => string.IsNullOrWhiteSpace(FilterPrefix) || x.FileName.StartsWith(FilterPrefix, StringComparison.OrdinalIgnoreCase))
                    .Where(x => AdminUploads.AdminCategories.Contains(x.File.Category) && x.File.Category != FileTypeCategory.AdminBalanceFileExemptFromUpload)
                    .OrderBy(x => x.FileName))
                {
                    __builder.OpenComponent<UploadSection>(0);
                    __builder.AddComponentParameter(1, "Category", item.File);
                    // Always true here, because the enclosing branch already required the admin
                    // role.
                    __builder.AddComponentParameter(2, "IsAdmin", Services.JwtStore.GetCurrentUser().IsInRole("admin"));
                    __builder.AddComponentParameter(3, "ForAdmin", true);
                    __builder.AddComponentParameter(4, "Description", item.File.Description);
                    __builder.AddComponentParameter(5, "IsRequired", false);
                    __builder.AddComponentParameter(6, "UploadFileFunction", UploadFileFunction);
                    __builder.AddComponentParameter(7, "DeleteFileFunction", GetDeleteIfAllowed());
                    __builder.AddComponentParameter(8, "MergeFilesFunction", MergeFilesFunction);

                    __builder.CloseComponent();
                }
            }
        }
    }
}
