/*
 * Turns typed dependant ages into a list of protobuf-serializable age entries.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class DependantAgeModel
{
    [ProtoMember(1)] public int? Age { get; set; }

    /// <summary>
    /// Splits on the first of ',' then ';' that appears and uses that separator for the whole
    /// string, so "3,4;5" gives 3 and 0. Blank input gives an empty list, and text without either
    /// separator gives one entry.
    /// </summary>
    public static List<DependantAgeModel> ExtractListFromString(string dependantsAgeStr)
    {
        char[] separators = new[] { ',', ';' };

        if (string.IsNullOrWhiteSpace(dependantsAgeStr))
            return new List<DependantAgeModel>();

        foreach (var separator in separators)
        {
            if (dependantsAgeStr.Contains(separator))
            {
                return dependantsAgeStr.Split(separator)
                    .Select(age => new DependantAgeModel { Age = ParseAgeOrZero(age) })
                    .ToList();
            }
        }
        return new List<DependantAgeModel> { new() { Age = ParseAgeOrZero(dependantsAgeStr) } };
    }

    /// <summary>
    /// Unparsable or empty parts become 0, which cannot be told apart from a real age of zero.
    /// </summary>
    static int ParseAgeOrZero(string ageStr)
        => int.TryParse(ageStr, out var age) ? age : 0;
}
