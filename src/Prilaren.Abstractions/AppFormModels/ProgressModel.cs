using Prilaren.Abstractions.Content.ApplicationForm;
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// One step of the application form's progress: which step, its weight in the progress bar,
/// whether it is completed, and whether it changed since the form was loaded.
/// </summary>
[ProtoContract]
public class ProgressModel
{
    [ProtoMember(1)] public ProgressAppForm Id { get; set; }
    [ProtoMember(2)] public float Weighting { get; set; }
    [ProtoMember(3)] public bool IsCompleted { get; set; }
    [ProtoMember(4)] public bool IsUpdated { get; set; }
}
