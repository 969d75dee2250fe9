using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// The application form and its step progress, saved together.
    /// </summary>
    [ProtoContract]
    public class UpdateApplicationFormDto
    {
        [ProtoMember(1)]
        public AppFormDataModel ApplicationFormData { get; set; } = new();

        [ProtoMember(2)]
        public List<ProgressModel> ProgressTracker { get; set; } = new();
    }
}
