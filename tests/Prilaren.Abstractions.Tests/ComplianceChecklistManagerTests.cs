/*
 * Checks how the compliance checklist is built from an AppFormDataModel.
 * GetComplianceVerificationTicks turns one compliance item into ticks. The tests show per-entry
 * sections get one group per entry, linked by LinkedEntityId, while other sections get a single
 * tick with no link. GetRequiredComplianceCheckList merges a set of recorded ticks with the ticks
 * the form needs. A recorded tick is kept only when its item and entry still match.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Tests;

public class ComplianceChecklistManagerTests
{
    /// <summary>
    /// Each secured debt is a blank model. The tests rely on each one's own Id to link its ticks.
    /// </summary>
    static AppFormDataModel FormWithSecuredDebts(int count) => new()
    {
        Residency = Residency.Renting,
        SecuredDebts = Enumerable.Range(0, count).Select(_ => new SecuredDebtsModel()).ToList(),
    };

    [Fact]
    public void PerEntrySectionGetsItsFieldsAndHeaderForEachEntry()
    {
        var form = FormWithSecuredDebts(2);
        // An empty set stands for no ticks recorded yet.
        var ticks = ComplianceItem.SecuredDebt.GetComplianceVerificationTicks([], form);

        // 17 secured debt fields plus the SecuredDebt header tick, per debt.
        Assert.Equal(form.SecuredDebts.Select(d => (Guid?)d.Id).Order(), ticks.Select(t => t.LinkedEntityId).Distinct().Order());
        Assert.All(ticks.GroupBy(t => t.LinkedEntityId), g => Assert.Equal(18, g.Select(t => t.ItemName).Distinct().Count()));
    }

    [Fact]
    public void SectionNotRepeatedPerEntryGetsOneUnlinkedGroup()
    {
        // Expenses is expected to give exactly one tick, named after the item itself and with no
        // linked entry.
        var tick = Assert.Single(ComplianceItem.Expenses.GetComplianceVerificationTicks([], new AppFormDataModel()));
        Assert.Equal((ComplianceItem.Expenses, (Guid?)null), (tick.ItemName, tick.LinkedEntityId));
    }

    [Fact]
    public void PerEntrySectionWithNoEntriesGetsNoTicks() =>
        Assert.Empty(ComplianceItem.Asset.GetComplianceVerificationTicks([], FormWithSecuredDebts(0)));

    [Fact]
    public void RecordedTicksCarryOverOnlyForTheSameItemAndEntry()
    {
        var form = FormWithSecuredDebts(1);
        var id = form.SecuredDebts[0].Id;
        var recorded = new ComplianceReferenceBoxModel { ItemName = ComplianceItem.SecuredAmountOwing, LinkedEntityId = id, Status = VerificationStatus.Verified };
        // This tick names a per-entry item but has no LinkedEntityId, so it matches no secured
        // debt.
        var unlinked = new ComplianceReferenceBoxModel { ItemName = ComplianceItem.SecuredArrears, Status = VerificationStatus.Verified };

        // The recorded tick matches the debt's item and Id, so it is expected to carry over. The
        // unlinked one is dropped, and a new SecuredArrears tick linked to the debt takes its
        // place exactly once.
        var ticks = new HashSet<ComplianceReferenceBoxModel> { recorded, unlinked }.GetRequiredComplianceCheckList(form);

        Assert.Contains(recorded, ticks);
        Assert.DoesNotContain(unlinked, ticks);
        Assert.Single(ticks, t => t.ItemName == ComplianceItem.SecuredArrears && t.LinkedEntityId == id);
    }
}
