/*
 * Renders a credit card repayment calculator as one fixed block of HTML. Once that HTML is in the
 * page, it awaits a single call on the injected services' Javascript member. The C# side holds no
 * calculator state and reads no input: the debt, rate and payment fields, the extra-payment
 * slider, the chart canvas and the empty result spans exist only in the markup. Setup runs only
 * after the first render, because the elements it works on must already be in the DOM. A failure
 * during setup is logged, not thrown.
 */
using System;
using System.Threading.Tasks;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace Prilaren.Client.Portal.Pages
{
    /// <summary>
    /// Derives from ComponentBase directly and writes BuildRenderTree by hand, so the whole view is
    /// the markup constant below. It has no parameters or fields that could change what is rendered
    /// between one render and the next.
    /// </summary>
    public class CreditCardCalculator : ComponentBase
    {
        /// <summary>
        /// The bare credit-card-calculator attribute on every element lets a selector match only
        /// elements from this block. The three inputs are debt-amount, interest-rate and
        /// payment-amount; interest-rate starts at 18 and the two amounts start empty. The slider
        /// creditSlider runs 0 to 1000 in steps of 25, and its starting value 50 matches the $50
        /// label beside it, so changing one needs the same change to the other. The result spans
        /// are empty, and nothing in this class fills them.
        /// </summary>
        private const string CalculatorMarkup = """
        <div class="calculator" credit-card-calculator>
            <div class="calc-container" credit-card-calculator>
                <div class="calc-section" credit-card-calculator>

                    <div class="calc-row three-col" credit-card-calculator>

                        <div class="calc-col" credit-card-calculator>
                            <h3 class="calc-label" credit-card-calculator>Credit Card Amount <i class="fas fa-info-circle" credit-card-calculator></i></h3>
                            <div class="calc-field" credit-card-calculator>
                                <span class="calc-symbol" credit-card-calculator>$</span>

                                <input class="calc-input" id="debt-amount" placeholder="0.00" type="number" credit-card-calculator />
                            </div>

                            <div class="calc-info" credit-card-calculator>
                                <p credit-card-calculator>Enter the amount of credit card debt you owe.</p>
                            </div>
                        </div>


                        <div class="calc-col" credit-card-calculator>
                            <h3 class="calc-label" credit-card-calculator>Interest Rate <i class="fas fa-info-circle" credit-card-calculator></i></h3>
                            <div class="calc-field" credit-card-calculator>
                                <input class="calc-input" id="interest-rate" value="18" type="number" credit-card-calculator />
                                <span class="calc-symbol" credit-card-calculator>%</span>
                            </div>

                            <div class="calc-info" credit-card-calculator>
                                <p credit-card-calculator>You can increase or decrease the interest rate to understand the affect on your repayments and total interest.</p>
                            </div>
                        </div>



                        <div class="calc-col" credit-card-calculator>
                            <h3 class="calc-label" credit-card-calculator>Affordable Monthly Payment <i class="fas fa-info-circle" credit-card-calculator></i></h3>
                            <div class="calc-field" credit-card-calculator>
                                <span class="calc-symbol" credit-card-calculator>$</span>

                                <input class="calc-input" id="payment-amount" placeholder="0.00" type="number" credit-card-calculator />
                            </div>
                            <div class="calc-info" credit-card-calculator>
                                <p credit-card-calculator>Enter the amount you can afford to pay towards your credit card.</p>
                            </div>
                        </div>
                    </div>

                </div>
                <span class="error-message" credit-card-calculator>Please enter an amount</span>
                <div class="calc-section calc-results" credit-card-calculator>
                    <div class="calc-row" credit-card-calculator>
                        <div class="calc-col" credit-card-calculator>
                            <div class="calc-field graph-results" credit-card-calculator>
                                <div class="calc-row two-col" credit-card-calculator>
                                    <div class="calc-col graph" credit-card-calculator>
                                        <div class="graph-chart" credit-card-calculator>
                                            <canvas id="myChart" credit-card-calculator></canvas>
                                        </div>
                                    </div>
                                    <div class="calc-col results" credit-card-calculator>


                                        <div class="regular-payment-results" credit-card-calculator>
                                            <span class="result-details" credit-card-calculator>With payments of <span class="result-amount" credit-card-calculator></span> per month at <span class="interest-rate" credit-card-calculator></span> interest, you could pay off your credit card in <span class="payment-time green" credit-card-calculator></span>, paying <span class="interest-amount green" credit-card-calculator></span> in interest.</span>
                                        </div>
                                    </div>
                                </div>
                                <div class="calc-row" credit-card-calculator>
                                    <div class="calc-col results savings" credit-card-calculator>
                                        <span style="text-align:center;" credit-card-calculator>See how much time and money you could save by adding a little bit extra to your credit card payments</span>
                                        <div class="slider-container" credit-card-calculator>
                                            <div class="slider-value" credit-card-calculator><span class='value' credit-card-calculator>$50</span></div>
                                            <input type="range" min="0" max="1000" value="50" step="25" class="slider" id="creditSlider" credit-card-calculator>
                                            <div class="slider-back" credit-card-calculator></div>
                                        </div>
                                    </div>
                                </div>
                                <div class="calc-row" credit-card-calculator>
                                    <div class="calc-col results savings" credit-card-calculator>
                                        <span class="result-details" credit-card-calculator>With an extra payment of <span class="extra-payment-amount" credit-card-calculator></span> per month, you could pay off your credit card <span class="payment-time-saved green" credit-card-calculator></span> sooner, saving <span class="interest-amount-saved green" credit-card-calculator></span> in interest.</span>
                                    </div>
                                </div>
                            </div>

                        </div>

                    </div>

                </div>

            </div>
        </div>
        """;

        /// <summary>
        /// Set by the component activator before any lifecycle method runs. Both the Javascript
        /// call and the Logger used on failure come from this one object.
        /// </summary>
        [Inject] private AllServices services { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A single markup frame at sequence 0. Because the string is a constant, every later
            // render diffs to no change, so edits made to these elements in the browser after the
            // first render are not undone by the renderer.
            builder.AddMarkupContent(0, CalculatorMarkup);
        }

        /// <summary>
        /// Runs after the renderer has applied its output to the DOM, so the inputs, slider and
        /// canvas in the markup exist by the time the setup call is made.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Confines setup to the first pass; on every later render this method does nothing at
            // all, so the script setup is not repeated.
            if (firstRender)
            {
                try
                {
                    // Awaited inside the try, so an exception thrown by the call, or by the task
                    // it returns, reaches the catch below instead of escaping the lifecycle
                    // method.
                    await services.Javascript.CreditCardCalculator();
                }
                catch (Exception e)
                {
                    // Logs the exception at error level with a fixed message and swallows it. The
                    // page keeps the static markup, but the calculator stays as first rendered.
                    services.Logger.LogError(e, "Credit Card Error");
                }
                finally
                {
                    // Placed in finally so the base method runs after both success and failure;
                    // ComponentBase's own OnAfterRenderAsync only returns a completed task.
                    await base.OnAfterRenderAsync(firstRender);
                }

            }
        }
    }
}
