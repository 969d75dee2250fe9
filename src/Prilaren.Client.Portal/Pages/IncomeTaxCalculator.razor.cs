/*
 * Shows an income tax calculator page by emitting one fixed block of HTML and then, once that HTML
 * is in the browser, making a single awaited call through an injected service bundle into the
 * page's script layer. The HTML is never built from state: BuildRenderTree writes the same
 * constant string on every render, and nothing in the class reads the inputs or fills the results.
 * The only order the class imposes is that the script call waits for the first render to finish,
 * so the elements it may look up already exist. Any failure in that call is logged and swallowed,
 * leaving the static form on screen.
 */
using Prilaren.Client.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace Prilaren.Client.Portal.Pages;

/// <summary>
/// A Razor component written directly in C#, with no parameters, no fields of its own and no event
/// handlers. Its behaviour is limited to the render and after-render hooks below.
/// </summary>
public class IncomeTaxCalculator : ComponentBase
{
    /// <summary>
    /// Raw string literal holding the whole calculator form. Every element carries the bare
    /// income-tax-calculator attribute, so any attribute-keyed selector matches all of it; new
    /// elements need that attribute too or they fall outside such selectors. Because no Blazor
    /// bindings or handlers are attached, the element ids, radio group names and classes are the
    /// only handles anything outside this class can use, so renaming one can break lookups
    /// elsewhere. Defaults come from the checked attributes: Yearly, the first financial-year
    /// option, resident Yes, tax-free threshold Yes, and No for every other radio group.
    /// </summary>
    private const string Markup = """
    <div class="calculator" income-tax-calculator><div class="calc-container" income-tax-calculator><div class="calc-section" income-tax-calculator><div class="calc-row three-col" income-tax-calculator><div class="calc-col" income-tax-calculator><h3 class="calc-label" income-tax-calculator>Gross Salary</h3>
                        <div class="calc-field" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="income-amount" type="number" income-tax-calculator></div>
                        <div class="calc-info" income-tax-calculator><p income-tax-calculator>Enter the amount you would like to borrow.</p></div></div>

                    <div class="calc-col" income-tax-calculator><h3 class="calc-label" income-tax-calculator>Period</h3>
                        <div class="calc-field calc-radios stacked payment-frequency calc-row no-gap three-col" income-tax-calculator><div class="calc-col" income-tax-calculator><input type="radio" name="frequency" value="Weekly" id="frequency-1" income-tax-calculator>
                                <label class="calc-radio" for="frequency-1" income-tax-calculator>Weekly</label></div>
                            <div class="calc-col " income-tax-calculator><input type="radio" name="frequency" value="Fortnightly" id="frequency-2" income-tax-calculator>
                                <label class="calc-radio " for="frequency-2" income-tax-calculator>Fortnightly</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="frequency" value="Monthly" id="frequency-3" income-tax-calculator>
                                <label class="calc-radio" for="frequency-3" income-tax-calculator>Monthly</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="frequency" value="Quarterly" id="frequency-4" income-tax-calculator>
                                <label class="calc-radio" for="frequency-4" income-tax-calculator>Quarterly</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="frequency" value="Bi-Yearly" id="frequency-5" income-tax-calculator>
                                <label class="calc-radio" for="frequency-5" income-tax-calculator>Bi-Yearly</label></div>
                            <div class="calc-col selected" income-tax-calculator><input type="radio" name="frequency" value="Yearly" id="frequency-6" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="frequency-6" income-tax-calculator>Yearly</label></div></div></div>

                    <div class="calc-col" income-tax-calculator><h3 class="calc-label" income-tax-calculator>Financial Year</h3>
                        <div class="calc-field calc-radios stacked fin-year calc-row no-gap three-col" income-tax-calculator><div class="calc-col default selected" income-tax-calculator><input type="radio" name="fin-year" value="2021 - 2022" id="fin-year-1" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="fin-year-1" income-tax-calculator>2021 - 2022</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="fin-year" value="2020 - 2021" id="fin-year-2" income-tax-calculator>
                                <label class="calc-radio" for="fin-year-2" income-tax-calculator>2020 - 2021</label></div>
                            <div class="calc-col " income-tax-calculator><input type="radio" name="fin-year" value="2019 - 2020" id="fin-year-3" income-tax-calculator>
                                <label class="calc-radio " for="fin-year-3" income-tax-calculator>2019 - 2020</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="fin-year" value="2018 - 2019" id="fin-year-4" income-tax-calculator>
                                <label class="calc-radio" for="fin-year-4" income-tax-calculator>2018 - 2019</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="fin-year" value="2017 - 2018" id="fin-year-5" income-tax-calculator>
                                <label class="calc-radio" for="fin-year-5" income-tax-calculator>2017 - 2018</label></div></div></div></div></div>

            <div class="calc-section advanced-options tax-group" income-tax-calculator><div class="calc-row option-buttons option-heading" income-tax-calculator><div class="calc-col heading active" income-tax-calculator><h4 class="calc-label" income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Tax Status <span class="toggle-option toggle-on" income-tax-calculator>Hide</span></h4></div></div>

                <div class="calc-row option-buttons" income-tax-calculator><div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Resident</h4>
                        <div class="calc-field calc-radios toggle-button resident calc-row no-gap three-col" income-tax-calculator><div class="calc-col " income-tax-calculator><input type="radio" name="resident" value="No" id="resident-1" income-tax-calculator>
                                <label class="calc-radio selected" for="resident-1" income-tax-calculator>No</label></div>
                            <div class="calc-col default selected" income-tax-calculator><input type="radio" name="resident" value="Yes" id="resident-2" checked="checked" income-tax-calculator>
                                <label class="calc-radio" for="resident-2" income-tax-calculator>Yes</label></div></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Tax Free Threshold</h4>
                        <div class="calc-field calc-radios toggle-button tax-free-treshhold calc-row no-gap three-col" income-tax-calculator><div class="calc-col" income-tax-calculator><input type="radio" name="tax-free-treshhold" value="No" id="tax-free-treshhold-1" income-tax-calculator>
                                <label class="calc-radio" for="tax-free-treshhold-1" income-tax-calculator>No</label></div>
                            <div class="calc-col default selected" income-tax-calculator><input type="radio" name="tax-free-treshhold" value="Yes" id="tax-free-treshhold-2" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="tax-free-treshhold-2" income-tax-calculator>Yes</label></div></div></div></div></div>

            <div class="calc-section advanced-options" income-tax-calculator><div class="calc-row option-buttons option-heading" income-tax-calculator><div class="calc-col heading" income-tax-calculator><h4 class="calc-label" income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Other Income <span class="toggle-option toggle-off" income-tax-calculator>Show</span></h4></div></div>

                <div class="calc-row option-buttons" income-tax-calculator><div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Capital Gains</h4>
                        <div class="calc-field toggle-button capital-gains calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="capital-gains" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Net Business Income</h4>
                        <div class="calc-field toggle-button business-income calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="business-income" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Net Rental Income</h4>
                        <div class="calc-field toggle-button rental-income calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="rental-income" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Dividends</h4>
                        <div class="calc-field toggle-button dividends calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="dividends" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Other Income</h4>
                        <div class="calc-field toggle-button other-income calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="other-income" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Allowances</h4>
                        <div class="calc-field toggle-button allowances calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="allowances" value placeholder="0.00" type="number" income-tax-calculator></div></div></div></div>

            <div class="calc-section advanced-options" income-tax-calculator><div class="calc-row option-buttons option-heading" income-tax-calculator><div class="calc-col heading" income-tax-calculator><h4 class="calc-label" income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Tax Deductions <span class="toggle-option toggle-off" income-tax-calculator>Show</span></h4></div></div>

                <div class="calc-row option-buttons" income-tax-calculator><div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Work Related Expenses</h4>
                        <div class="calc-field toggle-button work-expenses calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="work-expenses" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Additional Super Contributions</h4>
                        <div class="calc-field toggle-button additional-super calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="additional-super" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Work Related Travel</h4>
                        <div class="calc-field toggle-button work-travel calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="work-travel" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Other Deductions</h4>
                        <div class="calc-field toggle-button other-deductions calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="other-deductions" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Carried Forward Losses</h4>
                        <div class="calc-field toggle-button losses calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="losses" value placeholder="0.00" type="number" income-tax-calculator></div></div></div></div>

            <div class="calc-section advanced-options" income-tax-calculator><div class="calc-row option-buttons option-heading" income-tax-calculator><div class="calc-col heading" income-tax-calculator><h4 class="calc-label" income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Medicare <span class="toggle-option toggle-off" income-tax-calculator>Show</span></h4></div></div>

                <div class="calc-row option-buttons" income-tax-calculator><div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Private Health</h4>
                        <div class="calc-field calc-radios toggle-button private-health calc-row no-gap three-col" income-tax-calculator><div class="calc-col default selected" income-tax-calculator><input type="radio" name="private-health" value="No" id="private-health-1" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="private-health-1" income-tax-calculator>No</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="private-health" value="Yes" id="private-health-2" income-tax-calculator>
                                <label class="calc-radio" for="private-health-2" income-tax-calculator>Yes</label></div></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Half Exemption</h4>
                        <div class="calc-field calc-radios toggle-button half-exempt calc-row no-gap three-col" income-tax-calculator><div class="calc-col default selected" income-tax-calculator><input type="radio" name="half-exempt" value="No" id="half-exempt-1" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="half-exempt-1" income-tax-calculator>No</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="half-exempt" value="Yes" id="half-exempt-2" income-tax-calculator>
                                <label class="calc-radio" for="half-exempt-2" income-tax-calculator>Yes</label></div></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Full Exemption</h4>
                        <div class="calc-field calc-radios toggle-button full-exempt calc-row no-gap three-col" income-tax-calculator><div class="calc-col default selected" income-tax-calculator><input type="radio" name="full-exempt" value="No" id="full-exempt-1" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="full-exempt-1" income-tax-calculator>No</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="full-exempt" value="Yes" id="full-exempt-2" income-tax-calculator>
                                <label class="calc-radio" for="full-exempt-2" income-tax-calculator>Yes</label></div></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Dependant Children</h4>
                        <div class="calc-field toggle-button dependant-children calc-row no-gap three-col" income-tax-calculator><input class="calc-input" id="dependant-children" value placeholder="0" type="number" income-tax-calculator></div></div></div></div>

            <div class="calc-section advanced-options" income-tax-calculator><div class="calc-row option-buttons option-heading" income-tax-calculator><div class="calc-col heading" income-tax-calculator><h4 class="calc-label" income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Other <span class="toggle-option toggle-off" income-tax-calculator>Show</span></h4></div></div>

                <div class="calc-row option-buttons" income-tax-calculator><div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Spouse Income</h4>
                        <div class="calc-field toggle-button spouse-income calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="spouse-income" value placeholder="0.00" type="number" income-tax-calculator></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>HECS Loan</h4>
                        <div class="calc-field calc-radios toggle-button student-loan calc-row no-gap three-col" income-tax-calculator><div class="calc-col default selected" income-tax-calculator><input type="radio" name="student-loan" value="No" id="student-loan-1" checked="checked" income-tax-calculator>
                                <label class="calc-radio selected" for="student-loan-1" income-tax-calculator>No</label></div>
                            <div class="calc-col" income-tax-calculator><input type="radio" name="student-loan" value="Yes" id="student-loan-2" income-tax-calculator>
                                <label class="calc-radio" for="student-loan-2" income-tax-calculator>Yes</label></div></div></div>

                    <div class="calc-col" income-tax-calculator><h4 class="calc-label" income-tax-calculator>Tax Credits</h4>
                        <div class="calc-field toggle-button tax-credits calc-row no-gap three-col" income-tax-calculator><span class="calc-symbol" income-tax-calculator>$</span>
                            <input class="calc-input" id="tax-credits" value placeholder="0.00" type="number" income-tax-calculator></div></div></div></div>

            <div class="calc-section extra-repayments" income-tax-calculator><div class="calc-row" income-tax-calculator><div class="calc-separator" income-tax-calculator></div></div></div>

            <div class="calc-section" income-tax-calculator><div class="calc-row" style="margin-bottom:0;" income-tax-calculator><div class="calc-col" income-tax-calculator><h4 style="text-align:center;" class="extra-payment-toggle" income-tax-calculator>Advanced Options</h4></div></div></div>

            <div class="calc-section calc-results" income-tax-calculator><div class="calc-row" income-tax-calculator><div class="calc-col" income-tax-calculator><div class="calc-field graph-results" income-tax-calculator><div class="calc-row" income-tax-calculator><div class="calc-col results" income-tax-calculator><div class="regular-payment-results" income-tax-calculator><div class="period" income-tax-calculator><h3 income-tax-calculator></h3>
                                            <span class="week" income-tax-calculator>Weekly</span>
                                            <span class="fortnight" income-tax-calculator>Fortnightly</span>
                                            <span class="month" income-tax-calculator>Monthly</span>
                                            <span class="year active" income-tax-calculator>Annually</span></div>
                                        <div class="pay" income-tax-calculator><h3 income-tax-calculator>Pay</h3>
                                            <span class="weekly" income-tax-calculator>$0.00</span>
                                            <span class="fortnightly" income-tax-calculator>$0.00</span>
                                            <span class="monthly" income-tax-calculator>$0.00</span>
                                            <span class="annually" income-tax-calculator>$0.00</span></div>
                                        <div class="taxable-income" income-tax-calculator><h3 income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Taxable Income</h3>
                                            <span class="weekly" income-tax-calculator>$0.00</span>
                                            <span class="fortnightly" income-tax-calculator>$0.00</span>
                                            <span class="monthly" income-tax-calculator>$0.00</span>
                                            <span class="annually" income-tax-calculator>$0.00</span>
                                            <div class="details" income-tax-calculator><div class="base-salary" income-tax-calculator><h3 income-tax-calculator>Base Salary</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="capital-gains" income-tax-calculator><h3 income-tax-calculator>Captial Gains</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="business-income" income-tax-calculator><h3 income-tax-calculator>New Business Income</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="rent-income" income-tax-calculator><h3 income-tax-calculator>Net Rental Income</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="dividends" income-tax-calculator><h3 income-tax-calculator>Dividends</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="other-income" income-tax-calculator><h3 income-tax-calculator>Other Income</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="allowances" income-tax-calculator><h3 income-tax-calculator>Allowances</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="work-expenses" income-tax-calculator><h3 income-tax-calculator>Work Related Expenses</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="work-travel" income-tax-calculator><h3 income-tax-calculator>Work Related Travel</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="additional-super" income-tax-calculator><h3 income-tax-calculator>Additional Super Contributions</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="deductions" income-tax-calculator><h3 income-tax-calculator>Other Deductions</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="losses" income-tax-calculator><h3 income-tax-calculator>Carried Forward Losses</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div></div></div>
                                        <div class="tax total" income-tax-calculator><h3 income-tax-calculator><i class="fas fa-plus" income-tax-calculator></i><i class="fas fa-minus" income-tax-calculator></i>Tax</h3>
                                            <span class="weekly" income-tax-calculator>$0.00</span>
                                            <span class="fortnightly" income-tax-calculator>$0.00</span>
                                            <span class="monthly" income-tax-calculator>$0.00</span>
                                            <span class="annually" income-tax-calculator>$0.00</span>
                                            <div class="details" income-tax-calculator><div class="income-tax" income-tax-calculator><h3 income-tax-calculator>Income Tax</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="student-loan" income-tax-calculator><h3 income-tax-calculator>HECS Loan</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="medicare" income-tax-calculator><h3 income-tax-calculator>Medicare</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="medicare-surcharge" income-tax-calculator><h3 income-tax-calculator>Medicare Surcharge</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>

                                                <div class="LITO" income-tax-calculator><h3 income-tax-calculator>LITO</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="LMITO" income-tax-calculator><h3 income-tax-calculator>LMITO</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div>
                                                <div class="tax-credits" income-tax-calculator><h3 income-tax-calculator>Tax Credits</h3>
                                                    <span class="weekly" income-tax-calculator>$0.00</span>
                                                    <span class="fortnightly" income-tax-calculator>$0.00</span>
                                                    <span class="monthly" income-tax-calculator>$0.00</span>
                                                    <span class="annually" income-tax-calculator>$0.00</span></div></div></div></div></div></div>
                            <div class="calc-row two-col" income-tax-calculator><div class="calc-col graph" income-tax-calculator><div class="graph-chart" income-tax-calculator><canvas id="incomeTaxChart" width="300" height="300" income-tax-calculator></canvas></div></div>
                                <div class="calc-col results" income-tax-calculator><div class="marginal-rate" income-tax-calculator><div income-tax-calculator>Marginal Tax Rate</div>
                                        <div class="marginal-percent" income-tax-calculator>%</div></div>
                                    <div class="explanation" income-tax-calculator><div class="bracket bracket-1" income-tax-calculator><span income-tax-calculator>No tax on income between $1 - $18,200</span> <span class="bracket-1" income-tax-calculator>$0.00</span></div>
                                        <div class="bracket bracket-2" income-tax-calculator><span income-tax-calculator>19c for every dollar between $18,201 - $45,000</span> <span class="bracket-2" income-tax-calculator>$0.00</span></div>
                                        <div class="bracket bracket-3" income-tax-calculator><span income-tax-calculator>32.5c for every dollar between $45,001 - $120,000</span> <span class="bracket-3" income-tax-calculator>$0.00</span></div>
                                        <div class="bracket bracket-4" income-tax-calculator><span income-tax-calculator>37c for every dollar between $120,001 - $180,000</span> <span class="bracket-4" income-tax-calculator>$0.00</span></div>
                                        <div class="bracket bracket-5" income-tax-calculator><span income-tax-calculator>45c for every dollar over $180,000</span> <span class="bracket-5" income-tax-calculator>$0.00</span></div></div></div></div></div></div></div></div></div>
        <button class="calculate" income-tax-calculator>Calculate</button></div>
    """;

    /// <summary>
    /// Framework-set property that supplies the Javascript and Logger members used below. It is
    /// assigned before the first render, and if no AllServices registration exists Blazor throws
    /// while creating the component rather than leaving it null.
    /// </summary>
    [Inject] private AllServices services { get; set; }

    /// <summary>
    /// Emits the page as a single markup frame instead of element-by-element frames, so Blazor
    /// treats the whole form as one opaque chunk of HTML. The component has no state that could
    /// change this output.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The lone frame uses sequence number 0, and since the string is a constant every render
        // produces an identical frame. Blazor's diff compares markup frames by their content, so
        // an unchanged string leaves the existing DOM nodes, and any changes script has made to
        // them, in place. Editing Markup changes what every later render emits.
        builder.AddMarkupContent(0, Markup);
    }

    /// <summary>
    /// Runs after each render, once Blazor has applied the markup to the browser DOM, which is the
    /// earliest point where script can find elements such as the incomeTaxChart canvas or the
    /// calculate button.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Limits the script call to the first render; later renders pass false and fall straight
        // through, so the call is made once per component instance. With no state or handlers
        // here, later renders would only repeat identical markup anyway.
        if (firstRender)
        {
            // The script call may fail in ways outside this component's control, so the whole
            // await sits in a try to keep a failure from escaping the lifecycle hook.
            try
            {
                // Awaits the IncomeTaxCalculator member of the Javascript service with no
                // arguments; nothing is passed in and nothing is read back. Whatever that member
                // does with the rendered form happens entirely outside this class.
                await services.Javascript.IncomeTaxCalculator();
            }
            catch (Exception e)
            {
                // Catching the base Exception type means every failure of the call, whatever its
                // type, is logged here with the exception attached and then dropped. The page
                // keeps showing the static markup, with its results still at their $0.00
                // placeholders.
                services.Logger.LogError(e, "Income Tax Error");
            }
            finally
            {
                // Sits in finally so the base hook is awaited whether the script call succeeded or
                // failed. It runs only on the first render, because of the enclosing if; the
                // ComponentBase implementation returns a completed task, so skipping it on later
                // renders changes nothing, but an override placed between this class and
                // ComponentBase would also be skipped.
                await base.OnAfterRenderAsync(firstRender);
            }
        }
    }
}
