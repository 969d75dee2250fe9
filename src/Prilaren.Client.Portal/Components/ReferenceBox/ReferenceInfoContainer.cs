/*
 * Renders a panel of guidance notes for one reference box: a fixed heading, then a div whose
 * contents depend only on the Name of the ReferenceBox cascaded in as Parent. BuildRenderTree
 * writes every node directly through RenderTreeBuilder. Some branches push one prebuilt HTML
 * fragment for a single name. Others handle a range of names: they open a ul, add items shared by
 * the whole range, append items for the exact name, and close the ul. Parent.Name is the only
 * state read, so the output changes only when the cascaded parent or its name changes and the
 * component renders again. Every element carries the same CSS-isolation scope attribute so the
 * component's scoped styles apply to it.
 */
using Prilaren.Abstractions.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components.ReferenceBox
{
    /// <summary>
    /// Has no markup template of its own. All output comes from the BuildRenderTree override, and
    /// the cascaded Parent is the only input. When the cascaded value changes, ComponentBase
    /// renders again, so the guidance is rebuilt for the current Name.
    /// </summary>
    public class ReferenceInfoContainer : ComponentBase
    {
        /// <summary>
        /// Supplied by the nearest ancestor that cascades a value of type ReferenceBox; it is not
        /// set through attributes. Rendering needs it to be non-null. With no such ancestor, Parent
        /// stays null and the first Parent.Name read below throws NullReferenceException. Name is
        /// the only selector for every branch.
        /// </summary>
        [CascadingParameter]
        public ReferenceBox Parent { get; set; }
        
        /// <summary>
        /// Emits the heading, opens one outer div, emits whichever lists match Parent.Name, and
        /// closes the div. The first argument of each call is a constant sequence number, rising in
        /// source order from 0 to 118. The renderer pairs frames between renders by these numbers.
        /// A new call therefore needs its own unused literal, never a value computed at run time,
        /// and existing numbers should stay with their call sites.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // A raw markup frame, because the heading never changes. It sits outside the div, so
            // it appears even when no branch below matches and the div is left empty. The trailing
            // newline only adds whitespace between the heading and the div.
            __builder.AddMarkupContent(0, "<h3 b-xnrln17v7b>Information</h3>\n");
            // Opened here and closed only by the last CloseElement of the method. Every nested
            // OpenElement below is paired with its own CloseElement inside the same if block,
            // which keeps that final close matched to this div.
            __builder.OpenElement(1, "div");
            // The class value is a literal, so the container carries the same class for every
            // Name.
            __builder.AddAttribute(2, "class", "info-container");
            // A Blazor CSS-isolation scope attribute with no value. Isolated styles are rewritten
            // to select on it, so any element added inside the markup strings needs the same
            // attribute to pick up those styles.
            __builder.AddAttribute(3, "b-xnrln17v7b");
            // Each name test is a separate if rather than an else-if chain, so every test runs on
            // every render. A name that matched one of these equality tests and also fell inside
            // one of the ranges tested later would get both lists, in source order.
            if (Parent.Name == ReferenceName.A1)
            {
                // The A1 list, including its nested list and a link that opens in a new tab, goes
                // into the DOM as one HTML string with no text encoding. The embedded newlines and
                // indentation only produce whitespace between items.
                __builder.AddMarkupContent(4, "<ul b-xnrln17v7b><li b-xnrln17v7b>Validate Full Legal Name, Date of Birth and ID Details via <a href=\"https://www.rapidid.com/\" target=\"_blank\" b-xnrln17v7b>Rapid ID</a> or collection of copy of ID</li>\n            <li b-xnrln17v7b>Confirm Residential Address against ID Documents, Credit File and/or Creditor Statements</li>\n            <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Emergency Contact Details Completed (SOA 1)</span>\n                <ul b-xnrln17v7b><li b-xnrln17v7b>We collect Emergency Contact details in the event of not being able to contact the customer at a future date (ie for Agreement Administration purposes)</li></ul></li></ul>");
            }
            // The A2 fragment is all-or-nothing. Changing one item means editing the string and
            // keeping its nested ul and li tags balanced, because the builder inserts the markup
            // as given.
            if (Parent.Name == ReferenceName.A2)
            {
                // Sequence number 5 belongs to this call alone. Splitting the text into several
                // frames would need new unused numbers rather than reusing 5. The typographic
                // apostrophe in the text passes through as a literal character.
                __builder.AddMarkupContent(5, "<ul b-xnrln17v7b><li b-xnrln17v7b>Confirm Spouse Name</li>\n            <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Dependents:</span> Include all dependents relying on you for support, regardless of same or separate residence.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>If dependents are listed, we would generally expect child related expenses unless further explanation provided in supporting statement</li>\n                    <li b-xnrln17v7b>If there is a dependent who is paying board or for some of the expenses, their contributions towards household expenses should be considered in budget (ESK)</li></ul></li>\n            <li b-xnrln17v7b><span b-xnrln17v7b>Under the Bankruptcy Act 1966 in Australia, a dependent is generally defined as someone who relies on the bankrupt individual for financial support. This can include:</span>\n                <ul b-xnrln17v7b><li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Children:</span> Biological, adopted, or step-children under the age of 18 who live with and depend on the bankrupt individual.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Spouse:</span> A legal spouse or de facto partner who is financially dependent on the bankrupt individual.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Other Relatives:</span> In certain cases, other relatives who are financially dependent on the bankrupt individual may also be considered dependents.</li></ul></li>\n            <li b-xnrln17v7b>The determination of who qualifies as a dependent can impact the assessment of income contributions and the distribution of the bankrupt individual’s assets. Specific situations can vary, and it's advisable to consult with a legal expert or a financial counselor for personal circumstances.</li></ul>");
            }
            // The A3 text is static: the list shows no figure taken from the parent, only fixed
            // guidance wording.
            if (Parent.Name == ReferenceName.A3)
            {
                // The u element inside the second item renders as formatting, because markup
                // frames are parsed as HTML rather than shown as text.
                __builder.AddMarkupContent(6, "<ul b-xnrln17v7b><li b-xnrln17v7b>Annual Gross Income needs to match the income listed in Income Section (Income Verification required if supporting DAP)</li>\n            <li b-xnrln17v7b>Gross income refers to the total income earned by an individual or entity before any deductions or <u b-xnrln17v7b>taxes</u> are taken out. It encompasses all sources of income, including exempt and non-taxable income.</li></ul>");
            }
            // B1 and B2 are the only names joined by else if. For B1 the first list renders and
            // the B2 test is skipped. For B2 the first test fails and the second list renders. For
            // any other name, neither renders.
            if (Parent.Name == ReferenceName.B1)
            {
                // Emits a ul holding a single li, with the scope attribute on both elements, as on
                // every element in these strings.
                __builder.AddMarkupContent(7, "<ul b-xnrln17v7b><li b-xnrln17v7b>Check pay slips to Confirm Employment & Employer Details</li></ul>");
            }
            else if (Parent.Name == ReferenceName.B2)
            {
                // Reached only when Name is not B1 and equals B2. Number 8 follows 7 even though
                // at most one of these two frames is emitted in a render.
                __builder.AddMarkupContent(8, "<ul b-xnrln17v7b><li b-xnrln17v7b>Check Centrelink Statements for period of benefits, or Bank Statements for last payment of wages</li></ul>");
            }
            // The C1 list keeps newlines around its item text. HTML collapses that whitespace, so
            // it does not change how the item looks.
            if (Parent.Name == ReferenceName.C1)
            {
                __builder.AddMarkupContent(9, "<ul b-xnrln17v7b><li b-xnrln17v7b>\n                Confirm Residential Address (Check valid Drivers Licence, Credit File or Bank Statements)\n            </li></ul>");
            }
            if (Parent.Name == ReferenceName.C2)
            {
                // The C2 text uses &#60; so the browser shows '<5 years'. A bare '<' would be
                // parsed as the start of a tag inside the unencoded markup, and &amp; likewise
                // displays as '&'.
                __builder.AddMarkupContent(10, "<ul b-xnrln17v7b><li b-xnrln17v7b>Must confirm previous address if current residence &#60;5 years</li>\n            <li b-xnrln17v7b>If previous property owned, confirm if sold &amp; date. If not, list as asset.</li></ul>");
            }
            if (Parent.Name == ReferenceName.E1)
            {
                // The E1 list has three review prompts. No values from the parent are inserted, so
                // the same text shows for every record.
                __builder.AddMarkupContent(11, "<ul b-xnrln17v7b><li b-xnrln17v7b>If Up to Date with Creditors, confirm sacrifice of living expenses have allowed this to occur</li>\n            <li b-xnrln17v7b>Check date last able to pay creditors aligns with key reason for financial difficulty</li>\n            <li b-xnrln17v7b>Consider whether significant change in household income expected will impact suitability of solution</li></ul>");
            }
            if (Parent.Name == ReferenceName.E2)
            {
                // The second E2 item contains an external register link with target _blank, so
                // following it leaves the current page open in its own tab.
                __builder.AddMarkupContent(12, "<ul b-xnrln17v7b><li b-xnrln17v7b>Check Credit File for insolvency in previous 5 years</li>\n            <li b-xnrln17v7b>If client indicated a previous insolvency, complete an <a href=\"https://services.afsa.gov.au/brs/search\" target=\"_blank\" b-xnrln17v7b>NPII Check</a> to confirm if client previously Bankrupt or entered into a Debt Agreement within last 10 years.</li></ul>");
            }
            if (Parent.Name == ReferenceName.E3)
            {
                // The E3 fragment has a first item containing a sub-list of five prompts, then two
                // more items. The last item is wrapped in an i element for italics.
                __builder.AddMarkupContent(13, "<ul b-xnrln17v7b><li b-xnrln17v7b>\n                Summarise how the financial difficulty occur:\n                <ul b-xnrln17v7b><li b-xnrln17v7b>What has changed since the debt was taken out?</li>\n                    <li b-xnrln17v7b>How has the change impacted the customers ability to meet their repayments?</li>\n                    <li b-xnrln17v7b>What else has been done to rectify the situation?</li>\n                    <li b-xnrln17v7b>If debts were taken in last 12 months, what was the purpose of the debt?</li>\n                    <li b-xnrln17v7b>Closing Comments</li></ul></li>\n            <li b-xnrln17v7b>Any unusual items needing to be explained further (support, contingent debts, business dealings, etc.)</li>\n            <li b-xnrln17v7b><i b-xnrln17v7b>Based on the answers provided by the Customer in the Application, use ChatGPT or Co-Pilot to draft a Supporting Statement. Confirm accuracy with the Customer.</i></li></ul>");
            }
            // E5 is tested here, before the D names, while E4 is tested further down. Because
            // these ifs are independent, their order matters only when two tests match at once,
            // since output follows source order.
            if (Parent.Name == ReferenceName.E5)
            {
                __builder.AddMarkupContent(14, "<ul b-xnrln17v7b><li b-xnrln17v7b>Confirm all reasons for financial difficulty are included</li>\n            <li b-xnrln17v7b>Confirm date of events matches date last able to pay your debts</li>\n            <li b-xnrln17v7b>Confirm inability to pay debts appears long term</li></ul>");
            }
            if (Parent.Name == ReferenceName.D1)
            {
                // The D1 list has two items, the second holding an inline link. All three D names
                // use this one-frame pattern.
                __builder.AddMarkupContent(15, "<ul b-xnrln17v7b><li b-xnrln17v7b>Confirm Sole Trader or Partnership Business Details. </li>\n            <li b-xnrln17v7b>Complete an ABN Search & check ABN, GST Registration and commencement of business (<a href=\"https://abr.business.gov.au/\" target=\"_blank\" b-xnrln17v7b>ABN Lookup</a>)</li></ul>");
            }
            if (Parent.Name == ReferenceName.D2)
            {
                // The D2 fragment nests a two-option sub-list under its third item. Each level
                // closes its own ul before the enclosing li ends.
                __builder.AddMarkupContent(16, "<ul b-xnrln17v7b><li b-xnrln17v7b>Review Credit Check to confirm any current or previous directorships within 2 years. If so, check company details with ASIC Information & check previous members of company - query client if any changes.</li>\n            <li b-xnrln17v7b>A paid Company Historical Search may be necessary. (<a href=\"https://connectonline.asic.gov.au/RegistrySearch/faces/landing/SearchRegisters.jspx?_adf.ctrl-state=ven57oq3a_4\" target=\"_blank\" b-xnrln17v7b>Search Company and Other Registers</a>)</li>\n            <li b-xnrln17v7b>Collect most recently available financial statements from customer to confirm any assets or debts which may impact the application\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Use the most recent Financial Statements and Tax Returns; or</li>\n                    <li b-xnrln17v7b>Management Reports (Xero or MYOB records)</li></ul></li></ul>");
            }
            if (Parent.Name == ReferenceName.D3)
            {
                // The D3 list is a single item of several sentences. As with the other fragments,
                // edits must keep the surrounding ul and li tags intact.
                __builder.AddMarkupContent(17, "<ul b-xnrln17v7b><li b-xnrln17v7b>Obtain copies of most recently available Financial Statements and Tax Returns for each Trust. Check for acquisitions of assets and distributions to beneficiaries. If difficult to obtain, review scenario with management.</li></ul>");
            }
            // E4 is tested after the D names. If E4 ever matched together with an earlier test,
            // its list would appear after that one.
            if (Parent.Name == ReferenceName.E4)
            {
                __builder.AddMarkupContent(18, "<ul b-xnrln17v7b><li b-xnrln17v7b>Confirm all reasons for financial difficulty are included</li>\n            <li b-xnrln17v7b>Confirm date of events matches date last able to pay your debts</li>\n            <li b-xnrln17v7b>Confirm inability to pay debts appears long term</li></ul>");
            }
            // The range test uses the underlying numeric values of ReferenceName, so every value
            // from F1 to F8 inclusive enters this block. Worked case F2: the test passes and items
            // 21 to 23 are emitted. The F3 check fails, then the F2 items 25 to 32 are added. The
            // remaining checks fail and the CloseElement at the end of the block closes the ul.
            // F1, and any other in-range value with no check of its own, gets only the three
            // shared items.
            if (Parent.Name >= ReferenceName.F1 && Parent.Name <= ReferenceName.F8)
            {
                // Opened as a real element rather than markup text because its children vary by
                // name. The shared items and the name-specific items are separate frames that must
                // all sit inside this one ul.
                __builder.OpenElement(19, "ul");
                // The scope attribute is added by hand here because this ul is built through
                // OpenElement instead of inside a markup string.
                __builder.AddAttribute(20, "b-xnrln17v7b");
                // The first item shared by the F range. The trailing newline and spaces become a
                // whitespace text node before the next item. The bare '>' before the amount is
                // valid in HTML text; only '<' and '&' need entities.
                __builder.AddMarkupContent(21, "<li b-xnrln17v7b>Ensure all assets are disclosed, including cash assets >$1,000 and Household contents/effects</li>\n            ");
                // The second shared item is a nested ul of eleven headed entries in one frame.
                // Reordering or editing entries is a string edit and needs no change of sequence
                // number.
                __builder.AddMarkupContent(22, "<li b-xnrln17v7b>\n                An individual must disclose all their assets. This includes, but is not limited to:\n                <ul b-xnrln17v7b><li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Real Estate:</span> Any property owned, including homes, land, and commercial properties.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Vehicles:</span> Cars, motorcycles, boats, and any other vehicles.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Bank Accounts:</span> All bank accounts, including savings, checking, and term deposits.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Investments:</span> Shares, bonds, managed funds, and other investments.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Superannuation:</span> Details of any superannuation accounts, although some superannuation funds may be protected in bankruptcy.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Business Assets:</span> Any assets owned by a business, including inventory, equipment, and intellectual property.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Household Goods:</span> Furniture, appliances, and other personal belongings of significant value.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Personal Items:</span> Jewelry, collectibles, artworks, and other valuable personal items.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Insurance Policies:</span> Life insurance policies and any other insurance that has a cash value.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Debts Owed to You:</span> Any money owed to you by others, including loans and unpaid wages.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Legal Claims:</span> Any potential claims or lawsuits that could result in financial compensation.</li></ul></li>\n            ");
                // The last shared item has no trailing whitespace. Name-specific items are
                // appended straight after it within the same ul.
                __builder.AddMarkupContent(23, "<li b-xnrln17v7b>Full disclosure is mandatory, and failure to disclose all assets can result in penalties and affect the bankruptcy proceedings. It is advisable to seek guidance from a financial counselor or legal advisor to ensure all required assets are properly disclosed.</li>");
                // When Name is F3, adds one headed item with a three-entry sub-list after the
                // shared items.
                if (Parent.Name == ReferenceName.F3)
                {
                    // Emits li markup only, not a whole ul, because the enclosing ul is already
                    // open. Wrapping this in a ul would nest a new list inside the item list
                    // instead of extending it.
                    __builder.AddMarkupContent(24, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Confirm Cash & Bank Accounts:</span>\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>3 months worth of bank statements required</li>\n                        <li b-xnrln17v7b>Excessive cash should be used towards a lump sum or creditors will be likely to reject DMP</li>\n                        <li b-xnrln17v7b>Any savings/offset accounts will be accounted as not in hardship</li></ul></li>");
                }
                // F2 appends the largest extra set, split over the eight frames numbered 25 to 32.
                // They render one after another inside the same ul, in that order.
                if (Parent.Name == ReferenceName.F2)
                {
                    // An item with two external links that open in new tabs. Each link's visible
                    // text repeats its address, so changing a target means editing both the href
                    // and the text.
                    __builder.AddMarkupContent(25, "<li b-xnrln17v7b>Complete a Valuation using a Property Search (<a href=\"https://www.onthehouse.com.au/\" target=\"_blank\" b-xnrln17v7b>https://www.onthehouse.com.au/</a>) or (<a href=\"https://www.domain.com.au/\" target=\"_blank\" b-xnrln17v7b>https://www.domain.com.au/</a>) to determine whether there is any equity or investment property owned</li>\n                ");
                    // A nested sub-list of three considerations. Its indexed-amounts link address
                    // also appears in several later strings of this method, each as a separate
                    // copy.
                    __builder.AddMarkupContent(26, "<li b-xnrln17v7b>\n                    Fair Value should be used however, the following should be considered:\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Higher valued Property owned outright may be seen as an opportunity for creditors to liquidate and consider if DMP appropriate</li>\n                        <li b-xnrln17v7b>Note the Asset Threshold for a Debtor (note this is equity component after any loans) (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>\n                        <li b-xnrln17v7b>Higher value maybe considered due to client intentions or modifications (also in certain circumstances where the Shortfall Debt from secured car loan is excessive)</li></ul></li>\n                ");
                    // Three levels of nesting: an item, a sub-list, and inside that sub-list's
                    // second entry another sub-list of three alternatives.
                    __builder.AddMarkupContent(27, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Explore refinance options (explore and discuss options with management)</span>\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Equity in Property = Fair Market Value of the property - All loans secured against that property</li>\n                        <li b-xnrln17v7b>\n                            Equity in residences owned outright will be seen as an opportunity for creditors to liquidate through Bankruptcy, consider if DMP appropriate. Alternatives include:\n                            <ul b-xnrln17v7b><li b-xnrln17v7b>Refinance the property loan, with a cash out advance and with us negotiating a Lump Sum offer for the unsecured Debts (refer Case Study) (discuss with management and/or Negotiation Team)</li>\n                                <li b-xnrln17v7b>Part X Personal Insolvency Agreement (discuss with management and/or our Bankruptcy Trustee)</li>\n                                <li b-xnrln17v7b>Bankruptcy with Deed of Arrangement (refer Case Study) (discuss with our Bankruptcy Trustee)</li></ul></li></ul></li>\n                ");
                    // The joint-ownership item lists three entries in its own sub-list. Like the
                    // frames before it, it ends with whitespace that only separates items in the
                    // page source.
                    __builder.AddMarkupContent(28, "<li b-xnrln17v7b>\n                    If the Property is Jointly owned include:\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>the full fair value of the property;</li>\n                        <li b-xnrln17v7b>the joint loan balance;</li>\n                        <li b-xnrln17v7b>the share of the property which is jointly owned.</li></ul></li>\n                ");
                    __builder.AddMarkupContent(29, "<li b-xnrln17v7b>\n                    If the Property is held in Tenants in Common arrangement include:\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>the share of the property held by the Debtor;</li>\n                        <li b-xnrln17v7b>the loan balance owed by the Debtor.</li>\n                        <li b-xnrln17v7b>Note: in most cases, the Debtor will have a Joint loan, therefore disclosure should be based on if it was a Jointly owned property and loan.</li></ul></li>\n                ");
                    // The two spaces after the first full stop collapse to one when the HTML is
                    // displayed.
                    __builder.AddMarkupContent(30, "<li b-xnrln17v7b>\n                    Where a Debtor is not the registered owner of property but has an equitable interest in that property, consideration will need to be given to whether the security confers upon the creditor the means of satisfying the debt owed by the debtor.  That is, it is possible for a debt to be secured where the debtor is not the registered owner (the legal owner) of the property. In these cases:\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>the share of equitable interest in the property should be noted;</li>\n                        <li b-xnrln17v7b>the loan balance, or joint loan balance;</li>\n                        <li b-xnrln17v7b>the share of equitable interest in the property.</li></ul></li>\n                ");
                    __builder.AddMarkupContent(31, "<li b-xnrln17v7b>Explanation in Supporting Statement will be required to explain reasons for not selling/disposing or refinancing</li>\n                ");
                    // The last F2 frame has no trailing whitespace, so the ul closes right after
                    // it.
                    __builder.AddMarkupContent(32, "<li b-xnrln17v7b>Consider impact on Assets Threshold (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>");
                }
                // The F4 block emits four frames. The first contains an external valuation link
                // that opens in a new tab.
                if (Parent.Name == ReferenceName.F4)
                {
                    __builder.AddMarkupContent(33, "<li b-xnrln17v7b>Check complete vehicle details and complete a <a href=\"https://www.redbook.com.au/\" target=\"_blank\" b-xnrln17v7b>Red Book Valuation Search</a></li>\n                ");
                    // One item holding a nested list of considerations. Like the F2 counterpart,
                    // it carries the indexed-amounts link.
                    __builder.AddMarkupContent(34, "<li b-xnrln17v7b>\n                    Fair Value should be used however, the following should be considered:\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Higher valued Cars owned outright may be seen as an opportunity for creditors to liquidate and consider if DMP appropriate</li>\n                        <li b-xnrln17v7b>Note the car value limit a Bankrupt can hold (note this is equity component after any loans) (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>\n                        <li b-xnrln17v7b>Lower trade in value should be used to consider likely sale price by creditor or trustee</li>\n                        <li b-xnrln17v7b>Lower trade in value should be used to consider likely sale price by creditor or trustee</li>\n                        <li b-xnrln17v7b>Higher value maybe considered due to client intentions or modifications (also in certain circumstances where the Shortfall Debt from secured car loan is excessive)</li></ul></li>\n                ");
                    __builder.AddMarkupContent(35, "<li b-xnrln17v7b>Explanation in Supporting Statement will be required to explain reasons for not selling or disposing</li>\n                ");
                    __builder.AddMarkupContent(36, "<li b-xnrln17v7b>If more than one vehicle, explanation required in Supporting Statement</li>");
                }
                // F5 adds two items. The first nests a one-entry sub-list, and the second contains
                // square brackets, which are plain text in HTML and need no entity.
                if (Parent.Name == ReferenceName.F5)
                {
                    __builder.AddMarkupContent(37, "<li b-xnrln17v7b>\n                    Business Assets & tools of trade. Value should be based on if the client had to dispose of the assets within 30 days\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Note the Tools of Trade limit a Bankrupt can hold (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li></ul></li>\n                ");
                    __builder.AddMarkupContent(38, "<li b-xnrln17v7b>If excessive [greater than protected property for bankrupts] appropriate explanation required in Supporting Statement</li>");
                }
                // In the F6 sub-list, &#62; is the entity form of '>', so the last entry displays
                // a '>' sign before its amount.
                if (Parent.Name == ReferenceName.F6)
                {
                    __builder.AddMarkupContent(39, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Household Effects:</span> Value should be based on if the client had to dispose of the assets within 30 days\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>There should always be some value in Household Effects (even if $1)</li>\n                        <li b-xnrln17v7b>Fair Value should be used, based on likely sale price by creditor or trustee</li>\n                        <li b-xnrln17v7b>If excessive, creditors will be likely to reject DMP &#62;$25,000</li></ul></li>\n                ");
                    __builder.AddMarkupContent(40, "<li b-xnrln17v7b>Consider impact on Assets Threshold (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>");
                }
                // The F7 block has three frames. The first links to the same valuation site as the
                // F4 block, so the two strings each hold a copy of that address.
                if (Parent.Name == ReferenceName.F7)
                {
                    __builder.AddMarkupContent(41, "<li b-xnrln17v7b>\n                    Value should be based on if the client had to dispose of the assets within 30 days. Check complete vehicle details and complete a <a href=\"https://www.redbook.com.au/\" target=\"_blank\" b-xnrln17v7b>Red Book Valuation Search</a>\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Any surplus could see the client as not being in hardship, Caravans & Boats owned outright will be seen as an opportunity for creditors to liquidate and therefore reject DMP.</li></ul></li>\n                ");
                    __builder.AddMarkupContent(42, "<li b-xnrln17v7b>Explanation in Supporting Statement will be required to explain reasons for not selling or disposing</li>\n                ");
                    __builder.AddMarkupContent(43, "<li b-xnrln17v7b>Consider impact on Assets Threshold (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>");
                }
                // F8 adds two items. The last has no trailing whitespace before the ul closes.
                if (Parent.Name == ReferenceName.F8)
                {
                    __builder.AddMarkupContent(44, "<li b-xnrln17v7b>\n                    Check number of shares on hand and value based on ASX search of Company.\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Shares may be seen as an opportunity for creditors to liquidate and therefore reject DMP</li></ul></li>\n                ");
                    __builder.AddMarkupContent(45, "<li b-xnrln17v7b>Explanation in Supporting Statement will be required to explain reasons for not selling or disposing</li>");
                }
                // Closes the ul opened for the F range. It must stay inside the range block so it
                // runs only when that OpenElement did. Otherwise the outer div would be closed
                // early and the final close would be unbalanced.
                __builder.CloseElement();
            }
            // The same range pattern as the F block, over the values from G1 to G3 inclusive.
            // Worked case G1: shared items 48 to 52 render, neither inner check matches, and the
            // ul closes holding only the shared items. G2 and G3 each add their own items after
            // those.
            if (Parent.Name >= ReferenceName.G1 && Parent.Name <= ReferenceName.G3)
            {
                // Uses new sequence numbers 46 and 47. Numbers from other call sites must not be
                // reused here, because the renderer pairs frames between renders by these numbers
                // when Name switches from one range to another.
                __builder.OpenElement(46, "ul");
                __builder.AddAttribute(47, "b-xnrln17v7b");
                // The first of five items, 48 to 52, emitted for any name in the G range before
                // any name-specific items.
                __builder.AddMarkupContent(48, "<li b-xnrln17v7b>Ensure all Secured Creditors are listed, and secured asset valuations notes</li>\n            ");
                __builder.AddMarkupContent(49, "<li b-xnrln17v7b>\n                A secured creditor is a lender or creditor that holds a security interest in an asset or property of the borrower as collateral for the debt. This means that the creditor has a legal right to take possession of, sell, or otherwise deal with the secured asset if the borrower defaults on the loan or debt obligation. Here are some key points about secured creditors:\n                <ul b-xnrln17v7b><li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Collateral:</span> The asset pledged as collateral can be real estate, vehicles, equipment, inventory, or other valuable property. The type of collateral depends on the nature of the loan and the agreement between the creditor and the borrower.</li>\n                    <li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Priority in Bankruptcy:</span> In the event of bankruptcy or liquidation, secured creditors have priority over unsecured creditors. They are entitled to be repaid from the proceeds of the sale of the secured asset before any funds are distributed to unsecured creditors.</li></ul></li>\n            ");
                // Items 50 here and 64 and 65 in the H block point to the same external guidance
                // page, each as a separate string copy.
                __builder.AddMarkupContent(50, "<li b-xnrln17v7b>Refer to IGPD11 - on secured debts (<a href=\"https://www.afsa.gov.au/resource-hub/practices/practice-guidance/debt-agreements\" target=\"_blank\" b-xnrln17v7b>Debt agreements | Australian Financial Security Authority (afsa.gov.au)</a>)</li>\n            ");
                __builder.AddMarkupContent(51, "<li b-xnrln17v7b>A shortfall (the difference between the amount owed to the creditor and the value of the property, as at the date a debt agreement proposal is accepted for processing and recorded on the National Personal Insolvency Index) is provable in a debt agreement, so this will need to be considered by the debtor and administrator when considering and preparing a debt agreement proposal.</li>\n            ");
                // The last shared G item has no trailing whitespace; name-specific items follow it
                // directly.
                __builder.AddMarkupContent(52, "<li b-xnrln17v7b>Consider certain Creditors which typically take security over Assets (refer to <a href=\"https://intranet.example/documents/creditor-voting-info\" target=\"_blank\" b-xnrln17v7b>[CST] - Creditor Voting Info.xlsx (sharepoint.com)</a>)</li>");
                // G2 adds two headed items after the shared ones, each with its own sub-list.
                if (Parent.Name == ReferenceName.G2)
                {
                    // Starts with a span using the heading class, the same class used for inline
                    // labels throughout these strings.
                    __builder.AddMarkupContent(53, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Home Loans/Mortgages:</span> Check most recent Loan Statements, a statement showing a mortgage payment is required (must be within 60 days).\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Equity in residences will be seen as an opportunity for creditors to liqudate through Bankruptcy and therefore reject DMP</li>\n                        <li b-xnrln17v7b>Check if Home Loan is in advance/redraw (any Advances/Redraw could be used to clear unsecured debts through a Lump Sum offer for the unsecured Debts (refer Case Study) (discuss with management and/or Negotiation Team))</li> \n                        <li b-xnrln17v7b>Check if there are an Offset Accounts (any Funds in Offset Accounts could be used to clear unsecured debts)</li>\n                        <li b-xnrln17v7b>Check if Home Loan is in arrears (need to disclose how arrears to be caught up and if any arrangement is in place)</li>\n                        <li b-xnrln17v7b>What is the intention if joint home loan, divorcing, is it a condition of the divorce that one part relinquishes the marital home, if so is this in favour of child support payments if this is a factor when children involved.</li></ul></li>");
                    // The Home Loan Status item nests three repayment-type entries. It is emitted
                    // right after the previous frame, with no whitespace between them.
                    __builder.AddMarkupContent(54, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Home Loan Status:</span> Ensure home loan repayments have been checked and repayment type listed\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Principal & Interest</li>\n                        <li b-xnrln17v7b>Interest Only, when will the interest only period end? Have payments been allowed for in the budget when finished?</li>\n                        <li b-xnrln17v7b>Fixed or variable interest rate - If Fixed when will the fixed rate end have additional payments been allowed for in the budget?</li></ul></li>");
                }
                // G3 adds a loan item with a two-entry sub-list, then a reference item.
                if (Parent.Name == ReferenceName.G3)
                {
                    __builder.AddMarkupContent(55, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Motor Vehicle Loans:</span> Obtain most recent Loan Statements (must be within 60 days) or seek a payout figure from the Secured Creditor.\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Check if MV Loan is in arrears (need to disclose how arrears to be caught up and if any arrangement is in place)</li>\n                        <li b-xnrln17v7b>Confirm there is no lump sum/balloon payment required by client to finalise the loan (customer may not be able to refinance balloon payments through term of agreement)</li></ul></li>\n                ");
                    // The link in this item has no target attribute, so it opens in the current
                    // tab, unlike the other links in this method.
                    __builder.AddMarkupContent(56, "<li b-xnrln17v7b>Consider certain Creditors which typically take security over Assets (refer to <a href=\"https://intranet.example/documents/creditor-voting-info\" b-xnrln17v7b>[CST] - Creditor Voting Info.xlsx (sharepoint.com)</a>)</li>");
                }
                // Closes the G range ul, pairing with the OpenElement at the start of this block.
                __builder.CloseElement();
            }
            // The H range covers the values from H2 to H3 inclusive. H4 is handled separately
            // below with a complete one-frame list. H2 gets only the shared items because no inner
            // check names it. Worked case H3: shared items 59 to 66, then items 67 to 71, then the
            // close.
            if (Parent.Name >= ReferenceName.H2 && Parent.Name <= ReferenceName.H3)
            {
                __builder.OpenElement(57, "ul");
                __builder.AddAttribute(58, "b-xnrln17v7b");
                // A shared item with a two-option sub-list. The same wording opens the H4 list
                // further down, where it is part of a single frame.
                __builder.AddMarkupContent(59, "<li b-xnrln17v7b>\n                Complete Creditor Balance Confirmation\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Obtain most recent Statement/Notice (request all pages of the statement); or</li>\n                    <li b-xnrln17v7b>Balance confirmation/proof of debt from Creditor</li></ul></li>\n            ");
                __builder.AddMarkupContent(60, "<li b-xnrln17v7b>Records must be within 14 days or no more than 2 months old</li>\n            ");
                // The deepest shared item in this block: a sub-list whose entries hold their own
                // sub-lists. The tag structure inside this one string has to be kept balanced by
                // hand.
                __builder.AddMarkupContent(61, "<li b-xnrln17v7b>\n                Ensure all unsecured debts are listed with:\n                <ul b-xnrln17v7b><li b-xnrln17v7b>\n                        Creditor statements/demand notices addressed to the Debto\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Clearly determine if they Debts in the Individual name, Joint names or in a Company name.</li></ul></li>\n                    <li b-xnrln17v7b>\n                        Ensure the correct owner of the debt is listed.\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Ensure the correct owner of the debt is listed. Not the Brand or the DCA. Debt Collection Agencies generally do not own the debt. (refer to <a href=\"https://intranet.example/documents/creditors-and-their-brands\" target=\"_blank\" b-xnrln17v7b>VELTEREL - Creditors and their Brands.pdf</a>)</li>\n                            <li b-xnrln17v7b>Send LOA to DCA not original creditor</li>\n                            <li b-xnrln17v7b>Obtain a Notice of Assignment if the Debt has been assigned</li>\n                            <li b-xnrln17v7b>Ensure the owner and DCA is listed on the Creditor Balance Confirmation</li>\n                            <li b-xnrln17v7b>Prilaren to list owner of debt for creditor proposal</li></ul></li>\n                    <li b-xnrln17v7b>Confirm all Creditor details correct and correct Account Number.</li>\n                    <li b-xnrln17v7b>\n                        Ensure open date of material creditor accounts is listed correctly\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Immaterial amounts or accounts such as pay advance or BNPL less important</li></ul></li></ul></li>\n            ");
                __builder.AddMarkupContent(62, "<li b-xnrln17v7b>\n                Credit Check Report checked with client\n                <ul b-xnrln17v7b><li b-xnrln17v7b>It is important that the credit check is reviewed for all defaults, judgements or other creditor actions. </li>\n                    <li b-xnrln17v7b>All enquiries must also be discussed with the client to ensure no applications were successful and have been missed. </li>\n                    <li b-xnrln17v7b>List any active open accounts in the application</li></ul></li>\n            ");
                __builder.AddMarkupContent(63, "<li b-xnrln17v7b>Consider certain Creditors which typically take security over Assets (refer to <a href=\"https://intranet.example/documents/creditor-voting-info\" target=\"_blank\" b-xnrln17v7b>[CST] - Creditor Voting Info.xlsx (sharepoint.com)</a>)</li>\n            ");
                // Items 64 and 65 each carry their own copy of the same external link.
                __builder.AddMarkupContent(64, "<li b-xnrln17v7b>\n                Only Provable Debts are included and allow a Creditor to vote and participate in a dividend.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Refer to IGPD11 - on provable and unprovable debts (<a href=\"https://www.afsa.gov.au/resource-hub/practices/practice-guidance/debt-agreements\" target=\"_blank\" b-xnrln17v7b>Debt agreements | Australian Financial Security Authority (afsa.gov.au)</a>)</li></ul></li>\n            ");
                __builder.AddMarkupContent(65, "<li b-xnrln17v7b>\n                Note that some Debts may not be extinguished after the end of the Agreement. These include Unprovable debts and some Provable debts (such as Child Support Debts).\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Refer to IGPD11 - on provable and unprovable debts (<a href=\"https://www.afsa.gov.au/resource-hub/practices/practice-guidance/debt-agreements\" target=\"_blank\" b-xnrln17v7b>Debt agreements | Australian Financial Security Authority (afsa.gov.au)</a>)</li></ul></li>\n            ");
                // The last shared H item. The percentage is display text only; nothing in this
                // method computes it.
                __builder.AddMarkupContent(66, "<li b-xnrln17v7b>Minimum repayments listed as 2.5% of balance, if repayment unknown or balance is due in full</li>");
                // H3 appends five items after the shared ones. The first four carry trailing
                // whitespace and the last does not.
                if (Parent.Name == ReferenceName.H3)
                {
                    __builder.AddMarkupContent(67, "<li b-xnrln17v7b>What is the reason for incurring the ATO Debt?</li>\n                ");
                    // All of the item text sits inside a heading span, so the whole line takes the
                    // heading style rather than just a label.
                    __builder.AddMarkupContent(68, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Must obtain TFN and/or ABN of taxpayer/s & list on Creditor Confirmation sheet, however list PRN in Prilaren as creditor reference</span></li>\n                ");
                    // A sub-list of four alternative documents, emitted as a single frame.
                    __builder.AddMarkupContent(69, "<li b-xnrln17v7b>\n                    Obtain one of the following:\n                    <ul b-xnrln17v7b><li b-xnrln17v7b>Please use the ATO Portal to confirm debts</li>\n                        <li b-xnrln17v7b>Notice of Assessment</li>\n                        <li b-xnrln17v7b>ICA/ITA</li>\n                        <li b-xnrln17v7b>Intent to Enter into a DA (LoA response)</li></ul></li>\n                ");
                    __builder.AddMarkupContent(70, "<li b-xnrln17v7b>Must confirm Tax Return and BAS lodgements are up to date. If not refer to <a href=\"https://accountantsdirect.com.au/\" target=\"_blank\" b-xnrln17v7b>Tax Agent</a> to complete.</li>\n                ");
                    __builder.AddMarkupContent(71, "<li b-xnrln17v7b>Guidance to <a href=\"https://intranet.example/documents/access-ato-statement\" target=\"_blank\" b-xnrln17v7b>Access an ATO Statement</a></li>");
                }
                // Closes the H range ul.
                __builder.CloseElement();
            }
            // H4 is outside the range above, so it builds its whole list in one frame, number 72,
            // instead of opening a ul and adding items.
            if (Parent.Name == ReferenceName.H4)
            {
                // Contains five top-level items, several with sub-lists. Because this is markup,
                // the anchor tags inside the items render as working links.
                __builder.AddMarkupContent(72, "<ul b-xnrln17v7b><li b-xnrln17v7b>\n                Complete Creditor Balance Confirmation\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Obtain most recent Statement/Notice (request all pages of the statement); or</li>\n                    <li b-xnrln17v7b>Balance confirmation/proof of debt from Creditor</li></ul></li>\n            <li b-xnrln17v7b>Records must be within 14 days or no more than 2 months old</li>\n            <li b-xnrln17v7b>\n                For Example: Fines, Debts incurred through Fraud and Contingent Debts (Not included, but included in clients budget).\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Note some Victorian & NSW Fines can be included in the Debt Agreement.</li>\n                    <li b-xnrln17v7b>Guidance on <a href=\"https://intranet.example/documents/linkt-statement\" target=\"_blank\" b-xnrln17v7b>Linkt statement</a></li> \n                    <li b-xnrln17v7b><a href=\"https://intranet.example/documents/hecs-help\" target=\"_blank\" b-xnrln17v7b>HECS/HELP</a> Debts to be included, payments considered in tax deduction from income need to be added back to the income and payment listed in payments to creditors not receiving a dividend. (Tick not included in threshold amounts for HECS/HELP/STSL debts)</li></ul></li>\n            <li b-xnrln17v7b>Novated car lease - Obtain a copy of the initial lease agreement from the client, <a href=\"https://intranet.example/documents/novated-car-lease\" target=\"_blank\" b-xnrln17v7b>Refer to guidance on how to calculate balance and list in DW</a></li> \n            <li b-xnrln17v7b>\n                Related Party Debts must be genuine.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Must be evidence of Advance of Loan and repayments of Loan (Loan Agreement, Bank Statements or Statutory Declaration)</li>\n                    <li b-xnrln17v7b>Include any Debts owed by the Debtor to a private Company/Trust (Directors/Shareholders Loans) (evidence from Company Balance Sheet)</li></ul></li></ul>");
            }
            if (Parent.Name >= ReferenceName.I2 && Parent.Name <= ReferenceName.I12)
            {
                // A new ul with its own sequence numbers 73 and 74, following the same order as
                // the earlier ranges: open, shared items, specific items, close.
                __builder.OpenElement(73, "ul");
                __builder.AddAttribute(74, "b-xnrln17v7b");
                __builder.AddMarkupContent(75, "<li b-xnrln17v7b>Expected Annual Taxable Income after income tax and medicare levy is used for determining Income Threshold (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>\n            ");
                // Describes the taxable income calculation as text only; nothing here evaluates
                // those formulas. The curly quotation marks are literal characters passed through
                // unchanged.
                __builder.AddMarkupContent(76, "<li b-xnrln17v7b>\n                Note the calculation needs to consider the following:\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Taxable Income = Gross Assessable Income - Taxable Deductions</li>\n                    <li b-xnrln17v7b>\n                        Tax Deductions should be taken into. Such as:\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Work Related Motor Vehicle costs that are deductible</li>\n                            <li b-xnrln17v7b>Net rental property losses</li>\n                            <li b-xnrln17v7b>Business tax deductions</li></ul></li>\n                    <li b-xnrln17v7b>\n                        Gross Assessable Income = Only income that is assessable for income tax purposes\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Therefore, exempt and non-taxable income is not included in this calculation</li>\n                            <li b-xnrln17v7b>Non-taxable Centrelink benefits, Child Support and certain Allowances should not be included</li></ul></li>\n                    <li b-xnrln17v7b>The figure should be calculated based on “expected” income for the next 12 months</li></ul></li>\n            ");
                __builder.AddMarkupContent(77, "<li b-xnrln17v7b>Note Annual After Tax Income at ES H maybe less than Total Income at ES I.</li>");
                // I3 appends eight items, numbered 78 to 85, each in its own frame. Their trailing
                // whitespace only affects spacing in the page source, not the rendered list.
                if (Parent.Name == ReferenceName.I3)
                {
                    __builder.AddMarkupContent(78, "<li b-xnrln17v7b>Note all figures are based on “expected” after tax income for the next 12 months</li>\n                    ");
                    __builder.AddMarkupContent(79, "<li b-xnrln17v7b>Check net wages (after tax) equal to the figures shown on the Payslips.</li>\n                    ");
                    __builder.AddMarkupContent(80, "<li b-xnrln17v7b>Confirm Payslip is recent and from current employer, looks materially accurate and is within 14 days or no older than 2 months. Compare at least 2 most recent payslips or annualised figure on the payslip.</li>\n                    ");
                    __builder.AddMarkupContent(81, "<li b-xnrln17v7b>Overtime. Any overtime payments should be included but not always relied upon. Confirm with figures shown on past Payslips. Confirm what the regular overtime is.</li>\n                    ");
                    __builder.AddMarkupContent(82, "<li b-xnrln17v7b>Deductions should be included in income figure and listed as an expense in the budget. This includes Child Support Deductions and HECS/HELP Payment</li>\n                    ");
                    __builder.AddMarkupContent(83, "<li b-xnrln17v7b>Allowances. Check both taxable and non taxable included.</li>\n                    ");
                    __builder.AddMarkupContent(84, "<li b-xnrln17v7b>Salary Sacrifice. Check if Pre Tax (Non Taxable) or Post Tax (Taxable) items - typically relate to Superannuation or Motor Vehicle</li>\n                    ");
                    __builder.AddMarkupContent(85, "<li b-xnrln17v7b>Fringe benefits. Check if customer in receipt of any Fringe Benefits (eg, Employees in certain industries can receive benefits where the employer pays for some of their private expenses, like Mortgages, rates, food, etc). Income and expenses are included.</li>");
                }
                // I4 adds two items. The second links to an internal document and, like most links
                // here, opens in a new tab.
                if (Parent.Name == ReferenceName.I4)
                {
                    __builder.AddMarkupContent(86, "<li b-xnrln17v7b>Confirm with Centrelink Statement within the last 14 days or no older than 2 months. Check for Centrelink debts which may be being repaid, which should be included.</li>\n                    ");
                    __builder.AddMarkupContent(87, "<li b-xnrln17v7b>Refer <a href=\"https://intranet.example/documents/centrelink-payments\" target=\"_blank\" b-xnrln17v7b>VELTEREL - [CST] - Centrelink Payments (Non-Taxable).pdf</a></li>");
                }
                // I5 adds a single item whose nested sub-list holds two notes.
                if (Parent.Name == ReferenceName.I5)
                {
                    __builder.AddMarkupContent(88, "<li b-xnrln17v7b>\n                        Confirm any distributions from related Trusts with the most recent Tax Returns or Financial Statements.\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Note that a taxable trust distribution received does not always equal a physical trust distribution which may be received.</li>\n                            <li b-xnrln17v7b>The physical distribution should always be included unless this amount is not sustainable based on the cash profitability of the Trust. However, only the taxable distribution should be included at section H.</li></ul></li>");
                }
                // I6 adds one item with three levels of lists: a sub-list whose first entry holds
                // its own two-entry sub-list.
                if (Parent.Name == ReferenceName.I6)
                {
                    __builder.AddMarkupContent(89, "<li b-xnrln17v7b>\n                        Income from rental properties should be included and confirm with most recent Rental Property Statements or most recent Bank Statements.\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>\n                                This figure should be net of all rental property expenses and full explanation needs to be disclosed in the Supporting Statement at section M., total income - total expenses.\n                                <ul b-xnrln17v7b><li b-xnrln17v7b>Only the SURPLUS amount should be included here. </li>\n                                    <li b-xnrln17v7b>Any net LOSS amount should be included in expected expenses.</li></ul></li>\n                            <li b-xnrln17v7b>Income from third party tenants should also be included (eg. Income from Students or Flatmates). Board income from dependents should not be included at this section. Confirm payments with most recent Bank Statements.</li></ul></li>");
                }
                // I7 adds two items, and I8, I9 and I10 below each add one. Each block compares
                // Name with one member and runs when they are equal.
                if (Parent.Name == ReferenceName.I7)
                {
                    __builder.AddMarkupContent(90, "<li b-xnrln17v7b>Confirm dividend income from shares with Dividend Statements. </li>\n                    ");
                    __builder.AddMarkupContent(91, "<li b-xnrln17v7b>If the Debtor is a shareholder of a private company and is in receipt of a dividend, this figure should also be included. Confirm private dividends with the Company's financial statements and income tax returns.</li>");
                }
                if (Parent.Name == ReferenceName.I8)
                {
                    __builder.AddMarkupContent(92, "<li b-xnrln17v7b>\n                        Confirm interest with most recent bank statements.\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Cash Assets giving rise to material amounts of regular interest may need to be reviewed to consider whether hardship exists</li></ul></li>");
                }
                if (Parent.Name == ReferenceName.I9)
                {
                    __builder.AddMarkupContent(93, "<li b-xnrln17v7b>At least 2 payslips required. Confirm that income is consistent and not claiming tax free threshold on additional jobs through the pay calculator.</li>");
                }
                if (Parent.Name == ReferenceName.I10)
                {
                    __builder.AddMarkupContent(94, "<li b-xnrln17v7b>Child/spouse maintenance received. Confirm with Child Support statements or most recent bank statements.</li>");
                }
                // I11 adds two items, each containing a sub-list. The net income formula in the
                // second item is text only.
                if (Parent.Name == ReferenceName.I11)
                {
                    __builder.AddMarkupContent(95, "<li b-xnrln17v7b>\n                        Confirm with most recent BAS, however, records to show how BAS calculated more important (eg. Recent P&L Statements, bank statements, Xero, MYOB or Cashbook).\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Full explanation needs to be disclosed in the Supporting Statement at section M.</li>\n                            <li b-xnrln17v7b>Can confirm with a letter from accountants, more than 12 months worth of BAS and Profit vertification.</li></ul></li>\n                    ");
                    __builder.AddMarkupContent(96, "<li b-xnrln17v7b>\n                        Note only Net Income should be included here (Net Income = Gross Income/Sales - Business Expenses/Deductions)\n                        <ul b-xnrln17v7b><li b-xnrln17v7b>Certain expenses like Transport & Motor Vehicle costs should be included under Expenses (but should be noted when calculated After Tax Income at ES H)</li></ul></li>");
                }
                // I12 adds four items, numbered 97 to 100. The last has no trailing whitespace
                // before the ul closes.
                if (Parent.Name == ReferenceName.I12)
                {
                    __builder.AddMarkupContent(97, "<li b-xnrln17v7b>Board income from dependents should be included here, any payments or contributions being made by related or third parties should be included here. </li>\n                    ");
                    __builder.AddMarkupContent(98, "<li b-xnrln17v7b>This includes any contribution a spouse is making towards the Mortgage and Secured Car Payments. </li>\n                    ");
                    __builder.AddMarkupContent(99, "<li b-xnrln17v7b>Full explanation needs to be disclosed in the Supporting Statement at section M.</li>\n                    ");
                    __builder.AddMarkupContent(100, "<li b-xnrln17v7b>These amounts are generally not taxable and should not be included when calculating After Tax Income at ES H</li>");
                }
                __builder.CloseElement();
            }
            // The && operator binds tighter than ||, so this reads as (J2 to J7 inclusive) or J9.
            // J9 enters the block and receives only the shared item, because no inner test names
            // it. J1 has its own block below, and any other name outside the range skips this
            // list.
            if (Parent.Name >= ReferenceName.J2 && Parent.Name <= ReferenceName.J7 || Parent.Name == ReferenceName.J9)
            {
                // Opens the ul with sequence numbers 101 and 102. The shared item follows before
                // any name-specific items.
                __builder.OpenElement(101, "ul");
                __builder.AddAttribute(102, "b-xnrln17v7b");
                // The single item shared by every J name admitted by the test above.
                __builder.AddMarkupContent(103, "<li b-xnrln17v7b><span class=\"heading\" b-xnrln17v7b>Confirm all expenses fall within acceptable range:</span>\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Justification of affordability is required in ESM if total living expenses below HEM</li></ul></li>");
                // J2 through J7 each append their own items, each block running when Name equals
                // its member.
                if (Parent.Name == ReferenceName.J2)
                {
                    __builder.AddMarkupContent(104, "<li b-xnrln17v7b>Confirm with Debtor or Rates Notice/Body Corporate Statement</li>");
                }
                if (Parent.Name == ReferenceName.J3)
                {
                    __builder.AddMarkupContent(105, "<li b-xnrln17v7b>Confirm with most recent loan statements.</li>");
                }
                // J3 and J4 begin with the same sentence, each in its own frame with its own
                // sequence number.
                if (Parent.Name == ReferenceName.J4)
                {
                    __builder.AddMarkupContent(106, "<li b-xnrln17v7b>Confirm with most recent loan statements.</li>\n                ");
                    __builder.AddMarkupContent(107, "<li b-xnrln17v7b>Allow for any Arrears payments and if a Step up Payment required in DAP.</li>\n                ");
                    // The last J4 frame has no trailing whitespace, so the ul closes directly
                    // after it.
                    __builder.AddMarkupContent(108, "<li b-xnrln17v7b>Check what the mininum loan repayment, if excessive loan repayments.</li>");
                }
                if (Parent.Name == ReferenceName.J5)
                {
                    __builder.AddMarkupContent(109, "<li b-xnrln17v7b>Confirm with Child Support statements or most recent bank statements.</li>\n                ");
                    __builder.AddMarkupContent(110, "<li b-xnrln17v7b>This includes any contribution a spouse is making towards their Mortgage and Secured Car Payments. </li>\n                ");
                    __builder.AddMarkupContent(111, "<li b-xnrln17v7b>Full explanation needs to be disclosed in the Supporting Statement at section M.</li>");
                }
                // J6 adds two items. The first points the user to another section; that
                // cross-reference is text only and nothing here checks it.
                if (Parent.Name == ReferenceName.J6)
                {
                    __builder.AddMarkupContent(112, "<li b-xnrln17v7b>Payments to creditors not receiving a dividend. Confirm with most recent statements. These debts need to be included at section E.</li>\n                ");
                    __builder.AddMarkupContent(113, "<li b-xnrln17v7b>Other Secured Payments. Confirm with most recent loan statements.</li>");
                }
                if (Parent.Name == ReferenceName.J7)
                {
                    __builder.AddMarkupContent(114, "<li b-xnrln17v7b>Confirm with most recent statements.</li>\n                ");
                    __builder.AddMarkupContent(115, "<li b-xnrln17v7b>Separate amounts from payments to creditors not receiving a dividend.</li>");
                }
                // Closes the J ul. It also runs for J9, since the block was entered for it.
                __builder.CloseElement();
            }
            // J1 is outside the J range and gets one prebuilt frame of three items, each with a
            // sub-list saying when a particular box applies.
            if (Parent.Name == ReferenceName.J1)
            {
                // The checkbox wording is guidance text only; this component renders no input
                // elements.
                __builder.AddMarkupContent(116, "<ul b-xnrln17v7b><li b-xnrln17v7b>\n                Total household expenses.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Tick this box only if the Debtor is paying for all of the household expenses.</li>\n                    <li b-xnrln17v7b>This should also be ticked if all expenses are included and there is a contribution amount from a spouse or dependent at section J, or there is a flatmate/tenant and the Debtor is paying for all of the household expenses this box should also be ticked.</li></ul></li>\n            <li b-xnrln17v7b>\n                Debtor's equal share of household expenses.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Tick this box only if the Debtor has a 50% equal share of expenses with their spouse.</li></ul></li>\n            <li b-xnrln17v7b>\n                Debtor's contribution towards household expenses.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Tick this box only if the Debtor is paying a share of the household expenses.</li>\n                    <li b-xnrln17v7b>Full explanation needs to be disclosed in the Supporting Statement at section M, noting how much % of expenses share is being paid for by the Debtor and the reason.</li></ul></li></ul>");
            }
            if (Parent.Name == ReferenceName.K1)
            {
                // The last K1 item uses &lt;, which displays as '<' between the two terms. A bare
                // '<' would start a tag inside the unencoded markup.
                __builder.AddMarkupContent(117, "<ul b-xnrln17v7b><li b-xnrln17v7b>\n                Review last 3 months Bank Statements and scan for unusual items.\n                <ul b-xnrln17v7b><li b-xnrln17v7b>Confirm any additional debts (if paid out make mention on checklist)</li>\n                    <li b-xnrln17v7b>Confirm any additional income</li>\n                    <li b-xnrln17v7b>Confirm any unusual/discretionary spending (eg, large cash advances, gambling, money sent overseas, church tithe and large retail purchases)</li>\n                    <li b-xnrln17v7b>Regular Online gambling transactions will need to self exclude using <a href=\"http://betstop.gov.au\" target=\"_blank\" b-xnrln17v7b>http://betstop.gov.au</a> minimum of 12 months</li>\n                    <li b-xnrln17v7b>Ensure recurring payments, subscriptions or regular debits included in budget expenses</li>\n                    <li b-xnrln17v7b>Large sums of money in a savings account?</li></ul></li>\n            <li b-xnrln17v7b>Ensure surplus &lt; Total minimum unsecured credit repayments</li></ul>");
            }
            if (Parent.Name == ReferenceName.K2)
            {
                // The K2 payment entries display '80%', '100%' and, through &lt;, '<20%'. These
                // percentages are fixed strings, not values computed from the parent.
                __builder.AddMarkupContent(118, "<ul b-xnrln17v7b><li b-xnrln17v7b>If DA, Confirm Taxable Income, Total Unsecured Asset and Total Unsecured Debt amounts do not exceed indexed amounts (refer <a href=\"https://solutions.example/articles/indexed-amounts\" target=\"_blank\" b-xnrln17v7b>Indexed Amounts</a>)</li>\n            <li b-xnrln17v7b>Confirm estimated return to creditors and Admin Fee in line with creditor acceptable criteria (refer to <a href=\"https://intranet.example/documents/creditor-voting-info\" target=\"_blank\" b-xnrln17v7b>[CST] - Creditor Voting Info.xlsx</a>)</li>\n            <li b-xnrln17v7b>\n                Confirm Payment offered is:\n                <ul b-xnrln17v7b><li b-xnrln17v7b>DA: 80% of surplus</li>\n                    <li b-xnrln17v7b>IA: 100% of surplus</li>\n                    <li b-xnrln17v7b>All: &lt;20% of income</li></ul></li>\n            <li b-xnrln17v7b>Consider round up of Debtor Payments clear DA and IA sooner.</li></ul>");
            }
            // Closes the info-container div. Every branch above returns the builder to the div
            // level, either by emitting a self-contained fragment or by closing the ul it opened,
            // so this close always pairs with that div.
            __builder.CloseElement();
        }
    }
}
