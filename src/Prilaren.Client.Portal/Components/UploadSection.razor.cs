/*
 * Holds one file section and takes its upload, delete and merge actions as caller-supplied
 * delegates. When ForAdmin and IsAdmin are both true, it re-sorts the section's files by name each
 * time parameters are set.
 */
using Prilaren.Abstractions.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Prilaren.Client.Portal.Components;

public partial class UploadSection
{

    [Parameter]
    public FileSectionDto Category { get; set; } = new FileSectionDto();
    [Parameter]
    public Func<InputFileChangeEventArgs, FileSectionDto, Task> UploadFileFunction { get; set; }
    [Parameter]
    public Func<FileDto, Task> DeleteFileFunction { get; set; }
    [Parameter]
    public Func<FileSectionDto, Task> MergeFilesFunction { get; set; }
    [Parameter]
    public bool IsAdmin { get; set; }
    [Parameter]
    public bool ForAdmin { get; set; }
    [Parameter]
    public bool? IsRequired { get; set; }
    [Parameter]
    public string Description { get; set; } 

	protected override void OnParametersSet()
	{
		if (ForAdmin && IsAdmin)
		{
			// OrderBy is stable, so same-named files keep their relative order; a null Files list
			// throws here.
			Category.Files = new List<FileDto>(Category.Files.OrderBy(x => x.FileName));
		}
		base.OnParametersSet();
	}
}
