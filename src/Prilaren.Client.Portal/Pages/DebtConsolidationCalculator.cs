/*
 * Builds a debt consolidation calculator with twenty debt-entry rows, a new-term and frequency
 * picker, a results panel and a Calculate button. After the first render it awaits one call on the
 * injected services' Javascript member. BuildRenderTree mixes fixed markup constants with elements
 * it opens itself. One template row comes from a constant, and a loop stamps the per-row field
 * markup nineteen more times, numbering the copies 2 to 20 so each row's radio groups and inputs
 * get their own names. Only the template row and the first two generated rows are rendered without
 * the hidden class. The C# code keeps no state and reads no values, and the amounts shown in the
 * results are fixed placeholders in the markup.
 */
using System.Threading.Tasks;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Pages
{
    /// <summary>
    /// Its output depends only on string constants and the loop counter, so each render produces
    /// the same tree and the diff after the first render makes no DOM changes.
    /// </summary>
    public class DebtConsolidationCalculator : ComponentBase
    {
        /// <summary>
        /// Column captions for the rows below, in the same order as each row's fields: debt type,
        /// amount, interest, repayment amount, frequency. Reordering the fields in the row markup
        /// without reordering these captions would misalign them.
        /// </summary>
        private const string TableHeadMarkup = """
        <div class="calc-section" debt-consolidation-calculator>

            <div class="calc-row table-head" debt-consolidation-calculator>
                <div class="label" debt-consolidation-calculator>Debt Type</div>
                <div class="label" debt-consolidation-calculator>Debt Amount</div>
                <div class="label" debt-consolidation-calculator>Interest</div>
                <div class="label" debt-consolidation-calculator>Repayment Amount</div>
                <div class="label" debt-consolidation-calculator>Repayment Frequency</div>
            </div>
        </div>
        """;

        /// <summary>
        /// Row 1, rendered once ahead of the loop. Its radio groups use the plain names debt-type
        /// and frequency, while generated rows append their number, so a choice in this row never
        /// clears a choice in another row. Each group starts with its Select option checked. This
        /// row carries its own remove icon inside the constant, whereas generated rows get theirs
        /// from BuildRenderTree. It is never given the hidden class.
        /// </summary>
        private const string DebtRowTemplateMarkup = """
        <div class="calc-row debt empty two-col" debt-consolidation-calculator>
            <div class="calc-field calc-radios stacked debt-type calc-row no-gap three-col" style="align-items: unset;" debt-consolidation-calculator>
                <div class="calc-col default selected" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value id="debt-type-1" checked="checked" debt-consolidation-calculator>
                    <label class="calc-radio selected" for="debt-type-1" debt-consolidation-calculator>Select</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Credit/Store Card" id="debt-type-2" debt-consolidation-calculator>
                    <label class="calc-radio " for="debt-type-2" debt-consolidation-calculator>Credit/Store Card</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Personal Loan" id="debt-type-3" debt-consolidation-calculator>
                    <label class="calc-radio" for="debt-type-3" debt-consolidation-calculator>Personal Loan</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Pay Day Loan" id="debt-type-4" debt-consolidation-calculator>
                    <label class="calc-radio" for="debt-type-4" debt-consolidation-calculator>Pay Day Loan</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Buy Now Pay later" id="debt-type-6" debt-consolidation-calculator>
                    <label class="calc-radio" for="debt-type-6" debt-consolidation-calculator>Buy Now Pay later</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Tax Debt" id="debt-type-5" debt-consolidation-calculator>
                    <label class="calc-radio" for="debt-type-5" debt-consolidation-calculator>Tax Debt</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Disconnected Utility" id="debt-type-7" debt-consolidation-calculator>
                    <label class="calc-radio" for="debt-type-7" debt-consolidation-calculator>Disconnected Utility</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="debt-type" value="Other Debt" id="debt-type-8" debt-consolidation-calculator>
                    <label class="calc-radio" for="debt-type-8" debt-consolidation-calculator>Other Debt</label>
                </div>
            </div>

            <div class="calc-field debt-amount-label" debt-consolidation-calculator>
                <span class="calc-symbol" debt-consolidation-calculator>$</span>
                <input class="calc-input debt-amount" id="debt-amount" placeholder="0.00" type="number" min="0" debt-consolidation-calculator>
            </div>

            <div class="calc-field interest-label" debt-consolidation-calculator>
                <input class="calc-input interest-amount" id="interest" placeholder="0" type="number" min="0" debt-consolidation-calculator>
                <span class="calc-symbol" debt-consolidation-calculator>%</span>
            </div>

            <div class="calc-field repayment-amount-label" debt-consolidation-calculator>
                <span class="calc-symbol" debt-consolidation-calculator>$</span>
                <input class="calc-input repayment-amount" id="repayment-amount" placeholder="0.00" type="number" min="0" debt-consolidation-calculator>
            </div>

            <div class="calc-field calc-radios stacked repayment-frequency calc-row no-gap three-col" debt-consolidation-calculator>
                <div class="calc-col default selected" debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Select" id="frequency-1" checked="checked" debt-consolidation-calculator>
                    <label class="calc-radio selected" for="frequency-1" debt-consolidation-calculator>Select</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Weekly" id="frequency-2" debt-consolidation-calculator>
                    <label class="calc-radio" for="frequency-2" debt-consolidation-calculator>Weekly</label>
                </div>
                <div class="calc-col " debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Fortnightly" id="frequency-3" debt-consolidation-calculator>
                    <label class="calc-radio " for="frequency-3" debt-consolidation-calculator>Fortnightly</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Monthly" id="frequency-4" debt-consolidation-calculator>
                    <label class="calc-radio" for="frequency-4" debt-consolidation-calculator>Monthly</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Quarterly" id="frequency-5" debt-consolidation-calculator>
                    <label class="calc-radio" for="frequency-5" debt-consolidation-calculator>Quarterly</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Bi-Yearly" id="frequency-6" debt-consolidation-calculator>
                    <label class="calc-radio" for="frequency-6" debt-consolidation-calculator>Bi-Yearly</label>
                </div>
                <div class="calc-col" debt-consolidation-calculator>
                    <input type="radio" name="frequency" value="Yearly" id="frequency-7" debt-consolidation-calculator>
                    <label class="calc-radio" for="frequency-7" debt-consolidation-calculator>Yearly</label>
                </div>
            </div>

            <i class="fas fa-times-circle" style="margin-left: 5px; align-self: end;" debt-consolidation-calculator></i>
        </div>
        """;

        /// <summary>
        /// Inner fields shared by the 19 generated rows. The raw string is not interpolated; the
        /// text in double braces is replaced with the row number for each row in BuildRenderTree.
        /// </summary>
        private const string DebtRowFieldsMarkup = """
        <div class="calc-field calc-radios stacked debt-type calc-row no-gap three-col" debt-consolidation-calculator>
            <div class="calc-col default selected" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Select" id="debt-type-{{loop.index}}-1" checked="checked" debt-consolidation-calculator />
                <label class="calc-radio selected" for="debt-type-{{loop.index}}-1" debt-consolidation-calculator>Select</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Credit/Store Card" id="debt-type-{{loop.index}}-2" debt-consolidation-calculator />
                <label class="calc-radio " for="debt-type-{{loop.index}}-2" debt-consolidation-calculator>Credit/Store Card</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Personal Loan" id="debt-type-{{loop.index}}-3" debt-consolidation-calculator />
                <label class="calc-radio" for="debt-type-{{loop.index}}-3" debt-consolidation-calculator>Personal Loan</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Pay Day Loan" id="debt-type-{{loop.index}}-4" debt-consolidation-calculator />
                <label class="calc-radio" for="debt-type-{{loop.index}}-4" debt-consolidation-calculator>Pay Day Loan</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>

                <input type="radio" name="debt-type-{{loop.index}}" value="Buy Now Pay later" id="debt-type-{{loop.index}}-5" debt-consolidation-calculator />
                <label class="calc-radio" for="debt-type-{{loop.index}}-5" debt-consolidation-calculator>Buy Now Pay later</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Tax Debt" id="debt-type-{{loop.index}}-6" debt-consolidation-calculator />
                <label class="calc-radio" for="debt-type-{{loop.index}}-6" debt-consolidation-calculator>Tax Debt</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Disconnected Utility" id="debt-type-{{loop.index}}-7" debt-consolidation-calculator />
                <label class="calc-radio" for="debt-type-{{loop.index}}-7" debt-consolidation-calculator>Disconnected Utility</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="debt-type-{{loop.index}}" value="Other Debt" id="debt-type-{{loop.index}}-8" debt-consolidation-calculator />
                <label class="calc-radio" for="debt-type-{{loop.index}}-8" debt-consolidation-calculator>Other Debt</label>
            </div>
        </div>

        <div class="calc-field debt-amount-label" debt-consolidation-calculator>
            <span class="calc-symbol" debt-consolidation-calculator>$</span>
            <input class="calc-input debt-amount" id="debt-amount-{{loop.index}}" placeholder="0.00" type="number" min="0" debt-consolidation-calculator />
        </div>

        <div class="calc-field interest-label" debt-consolidation-calculator>
            <input class="calc-input interest-amount" id="interest-{{loop.index}}" placeholder="0" type="number" min="0" debt-consolidation-calculator />
            <span class="calc-symbol" debt-consolidation-calculator>%</span>
        </div>

        <div class="calc-field repayment-amount-label" debt-consolidation-calculator>
            <span class="calc-symbol" debt-consolidation-calculator>$</span>
            <input class="calc-input repayment-amount" id="debt-amount-{{loop.index}}" placeholder="0.00" type="number" min="0" debt-consolidation-calculator />
        </div>

        <div class="calc-field calc-radios stacked repayment-frequency calc-row no-gap three-col" debt-consolidation-calculator>
            <div class="calc-col default selected" debt-consolidation-calculator>
                <input type="radio" name="frequency-{{loop.index}}" value="Select" id="frequency-{{loop.index}}-1" checked="checked" debt-consolidation-calculator />
                <label class="calc-radio selected" for="frequency-{{loop.index}}-1" debt-consolidation-calculator>Select</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>

                <input type="radio" name="frequency-{{loop.index}}" value="Weekly" id="frequency-{{loop.index}}-2" debt-consolidation-calculator />
                <label class="calc-radio" for="frequency-{{loop.index}}-2" debt-consolidation-calculator>Weekly</label>
            </div>
            <div class="calc-col " debt-consolidation-calculator>
                <input type="radio" name="frequency-{{loop.index}}" value="Fortnightly" id="frequency-{{loop.index}}-3" debt-consolidation-calculator />
                <label class="calc-radio " for="frequency-{{loop.index}}-3" debt-consolidation-calculator>Fortnightly</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="frequency-{{loop.index}}" value="Monthly" id="frequency-{{loop.index}}-4" debt-consolidation-calculator />
                <label class="calc-radio" for="frequency-{{loop.index}}-4" debt-consolidation-calculator>Monthly</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="frequency-{{loop.index}}" value="Quarterly" id="frequency-{{loop.index}}-5" debt-consolidation-calculator />
                <label class="calc-radio" for="frequency-{{loop.index}}-5" debt-consolidation-calculator>Quarterly</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="frequency-{{loop.index}}" value="Bi-Yearly" id="frequency-{{loop.index}}-6" debt-consolidation-calculator />
                <label class="calc-radio" for="frequency-{{loop.index}}-6" debt-consolidation-calculator>Bi-Yearly</label>
            </div>
            <div class="calc-col" debt-consolidation-calculator>
                <input type="radio" name="frequency-{{loop.index}}" value="Yearly" id="frequency-{{loop.index}}-7" debt-consolidation-calculator />
                <label class="calc-radio" for="frequency-{{loop.index}}-7" debt-consolidation-calculator>Yearly</label>
            </div>
        </div>
        """;

        /// <summary>
        /// The message caps debts at 20, which equals the template row plus the nineteen rows the
        /// loop in BuildRenderTree generates. Changing the loop count without this text, or the
        /// reverse, makes them disagree.
        /// </summary>
        private const string AddDebtMarkup = """
        <div class="calc-section" debt-consolidation-calculator>

            <div class="calc-row" debt-consolidation-calculator>
                <div class="calc-col" style="position:relative;" debt-consolidation-calculator>
                    <button style="text-align:center;" class="add-debt" debt-consolidation-calculator>Add a Debt</button>
                    <span class="error-message" debt-consolidation-calculator>Maximum Debt Limit (Max. 20)</span>
                </div>
            </div>
        </div>
        """;

        /// <summary>
        /// The term slider termSlider runs 1 to 7 in steps of 1. Its starting value 3 matches both
        /// the "3 Years" label here and the "3" year-term placeholders in ResultsMarkup. The
        /// frequency radios carry payments per year as their values: 12 for Monthly, 26 for
        /// Fortnightly and 52 for Weekly, with Monthly checked first.
        /// </summary>
        private const string NewLoanTermMarkup = """
        <div class="calc-section new-loan-term" debt-consolidation-calculator>
            <div class="calc-row" debt-consolidation-calculator>
                <div class="calc-separator" debt-consolidation-calculator></div>
            </div>
            <div class="calc-row two-col" debt-consolidation-calculator>
                <div class="calc-col" debt-consolidation-calculator>
                    <h3 class="calc-label" debt-consolidation-calculator>New Repayment Term: <span class='loan-term' debt-consolidation-calculator>3 Years</span></h3>
                    <div class="slider-container" debt-consolidation-calculator>
                        <input type="range" min="1" max="7" value="3" step="1" class="slider" id="termSlider" debt-consolidation-calculator>
                        <div class="slider-back" debt-consolidation-calculator></div>
                    </div>
                </div>

                <div class="calc-col" debt-consolidation-calculator>
                    <h3 class="calc-label" debt-consolidation-calculator>New Repayment Frequency</h3>
                    <div class="calc-field calc-radios calc-row no-gap three-col frequency" debt-consolidation-calculator>
                        <div class="calc-col" debt-consolidation-calculator>
                            <input type="radio" name="new-repay-frequency" value="12" id="new-repayments1" checked="checked" debt-consolidation-calculator />
                            <label class="calc-radio selected" for="new-repayments1" debt-consolidation-calculator>Monthly</label>
                        </div>
                        <div class="calc-col" debt-consolidation-calculator>
                            <input type="radio" name="new-repay-frequency" value="26" id="new-repayments2" debt-consolidation-calculator />
                            <label class="calc-radio" for="new-repayments2" debt-consolidation-calculator>Fortnightly</label>
                        </div>
                        <div class="calc-col" debt-consolidation-calculator>
                            <input type="radio" name="new-repay-frequency" value="52" id="new-repayments3" debt-consolidation-calculator />
                            <label class="calc-radio" for="new-repayments3" debt-consolidation-calculator>Weekly</label>
                        </div>
                    </div>
                </div>
            </div>

        </div>
        """;

        /// <summary>
        /// Three panels side by side: current repayment, consolidation loan and the debt management
        /// option, each starting at $0 per Month. The debt management panel and its footnote share
        /// the dmp-toggle class, so one class selector reaches both. The 10% p.a. in the disclaimer
        /// is fixed text; no rate is computed in this class.
        /// </summary>
        private const string ResultsMarkup = """
        <div class="calc-section calc-results" debt-consolidation-calculator>
            <div class="calc-row" debt-consolidation-calculator>
                <div class="calc-col" debt-consolidation-calculator>
                    <div class="calc-field graph-results" debt-consolidation-calculator>
                        <h2 debt-consolidation-calculator>Your Results</h2>
                        <div class="calc-row" debt-consolidation-calculator>

                            <div class="calc-col results" debt-consolidation-calculator>

                                <div class="regular-payment-results" style="width: 100%;" debt-consolidation-calculator>
                                    <div class="old-payment" debt-consolidation-calculator>
                                        <div debt-consolidation-calculator><h3 debt-consolidation-calculator>Current Repayment</h3></div>
                                        <div class="repay-time" debt-consolidation-calculator></div>
                                        <div class="repay-amount" debt-consolidation-calculator><span class="result-amount large" debt-consolidation-calculator>$0</span>
                                            <span class="result-amount-details" debt-consolidation-calculator>per Month</span>
                                        </div>
                                        <div class="apply" debt-consolidation-calculator></div>
                                    </div>
                                    <div class="new-payment" debt-consolidation-calculator>
                                        <div debt-consolidation-calculator><h3 debt-consolidation-calculator>Debt Consolidation Loan **</h3>
                                            <span class="calc-disclaimer" debt-consolidation-calculator>Based on an interest rate of 10% p.a.</span>
                                        </div>
                                        <div class="repay-time" debt-consolidation-calculator><span class="result-years large" debt-consolidation-calculator>3</span>
                                            <span class="result-to-repay" debt-consolidation-calculator>year term</span>
                                        </div>
                                        <div class="repay-amount" debt-consolidation-calculator><span class="result-amount large" debt-consolidation-calculator>$0</span>
                                            <span class="result-amount-details" debt-consolidation-calculator>per Month</span>
                                        </div>
                                        <div class="apply" debt-consolidation-calculator><button class="CTA-button small" debt-consolidation-calculator>Apply</button></div>
                                    </div>
                                    <div class="dmp-payment dmp-toggle" debt-consolidation-calculator>
                                        <div debt-consolidation-calculator>
                                            <h3 debt-consolidation-calculator>Debt Management Solution *</h3>
                                        </div>
                                        <div class="repay-time" debt-consolidation-calculator><span class="result-years large" debt-consolidation-calculator>3</span>
                                            <span class="result-to-repay" debt-consolidation-calculator>year term</span>
                                        </div>
                                        <div class="repay-amount" debt-consolidation-calculator><span class="result-amount large" debt-consolidation-calculator>$0</span>
                                            <span class="result-amount-details" debt-consolidation-calculator>per Month</span>
                                        </div>
                                        <div class="apply" debt-consolidation-calculator><button class="CTA-button small" debt-consolidation-calculator>Apply</button></div>
                                    </div>
                                </div>
                            </div>
                        </div>
                        <span class="calc-disclaimer dmp-toggle" debt-consolidation-calculator>* Subject to eligibility and can be extended to a 5 or 7 year term dependent on individual circumstances.</span>
                        <span class="calc-disclaimer" debt-consolidation-calculator>** Subject to eligibility and a customer’s financial circumstances.</span>
                    </div>

                </div>

            </div>

        </div>
        """;

        /// <summary>
        /// Added after calc-container is closed, so the button sits inside the outer calculator div
        /// but outside the container that holds the rows and results.
        /// </summary>
        private const string CalculateButtonMarkup = """
        <button class="calculate" debt-consolidation-calculator>Calculate</button>
        """;

        /// <summary>
        /// Set by the component activator before lifecycle methods run; only its Javascript member
        /// is used in this class.
        /// </summary>
        [Inject] private AllServices services { get; set; }

        /// <summary>
        /// Each OpenElement must be matched by a CloseElement. Three elements are opened outside
        /// the loop (calculator, calc-container and the rows section), and each loop pass opens and
        /// closes its own row div and icon. Sequence numbers are fixed per source line, as the
        /// renderer's diff expects; the loop reuses 11 to 18 on every pass because each number
        /// marks the same code location.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outer wrapper; it stays open until the very end, after the Calculate button.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "calculator");
            // The overload with only a name adds a boolean attribute with value true, which
            // renders as the bare debt-consolidation-calculator marker that every element in the
            // constants also carries.
            builder.AddAttribute(2, "debt-consolidation-calculator");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-container");
            builder.AddAttribute(5, "debt-consolidation-calculator");
            // The header goes straight into calc-container, before the section that holds the
            // rows.
            builder.AddMarkupContent(6, TableHeadMarkup);

            // This section holds all twenty debt rows: the template row from the constant, then
            // the nineteen from the loop. It is closed after the loop.
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "calc-section");
            builder.AddAttribute(9, "debt-consolidation-calculator");
            builder.AddMarkupContent(10, DebtRowTemplateMarkup);

            // Nineteen passes, i from 0 to 18, produce rows numbered 2 to 20; the template row
            // supplies row 1.
            for (var i = 0; i < 19; i++)
            {
                builder.OpenElement(11, "div");
                // i <= 1 covers the first two passes, rows 2 and 3, which get no hidden class. For
                // i = 2 the value becomes "calc-row two-col debt empty hidden ". The trailing
                // space left in each value does not change the class list.
                builder.AddAttribute(12, "class", "calc-row two-col debt empty " + (i <= 1 ? "" : "hidden "));
                builder.AddAttribute(13, "debt-consolidation-calculator");
                // Row numbers start at 2 because row 1 is the template. For example, at i = 5 the
                // token becomes 7, giving name="debt-type-7" and id="frequency-7-3". Replace
                // matches the exact token ordinally and is run again on every render.
                builder.AddMarkupContent(14, DebtRowFieldsMarkup.Replace("{{loop.index}}", (i + 2).ToString()));
                // The remove icon is built here instead of inside the shared field markup so that
                // its class can vary by row.
                builder.OpenElement(15, "i");
                // Rows 2 and 3 get the plain icon class; rows 4 to 20 (i from 2 upward) also get
                // "disable ".
                builder.AddAttribute(16, "class", "fas fa-times-circle " + (i <= 1 ? "" : "disable "));
                builder.AddAttribute(17, "style", "margin-left: 5px; align-self: end;");
                builder.AddAttribute(18, "debt-consolidation-calculator");
                // Closes the icon first and then the row div, in the reverse order of the two
                // opens above.
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the rows section opened at sequence 7, so the blocks below become siblings of
            // it inside calc-container.
            builder.CloseElement();

            // These three blocks follow the rows in page order: the add button with its limit
            // message, the term and frequency picker, then the results.
            builder.AddMarkupContent(19, AddDebtMarkup);
            builder.AddMarkupContent(20, NewLoanTermMarkup);
            builder.AddMarkupContent(21, ResultsMarkup);
            // Closes calc-container; the Calculate button added next therefore lands only in the
            // outer div.
            builder.CloseElement();

            builder.AddMarkupContent(22, CalculateButtonMarkup);
            // Closes the outer calculator div, balancing the OpenElement at sequence 0.
            builder.CloseElement();
        }

        /// <summary>
        /// Setup runs once, after the first render has put all twenty rows and their inputs into
        /// the DOM; on later renders this method does nothing.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Unlike CreditCardCalculator there is no try here, so an exception from this call
                // leaves the method before the base call below runs and surfaces through the
                // component's lifecycle.
                await services.Javascript.DebtConsolidationCalculator();
                // ComponentBase's implementation only returns a completed task, so calling it only
                // on the first render changes nothing on later renders.
                await base.OnAfterRenderAsync(firstRender);
            }
        }
    }
}
