/*
 * Checks the two login validators. PasswordValidator checks a new password's characters and length
 * and that the confirmation matches. ForgotPasswordValidator checks that an email is present and
 * well formed.
 */
using Prilaren.Abstractions.Dtos;

namespace Prilaren.Abstractions.Tests;

public class PasswordValidatorTests
{
    [Theory]
    [InlineData("", "", null)]
    [InlineData("password1", "", "Password must contain at least 1 capital letter")]
    [InlineData("PASSWORD1", "", "Password must contain at least 1 lowercase letter")]
    [InlineData("Password", "", "Password must contain at least 1 digit")]
    [InlineData("Pass1", "", "Password must be at least 8 characters long")]
    [InlineData("Password1", "Password2", "New password and Confirm password must match")]
    [InlineData("Password1", "Password1", null)]
    public void New_password_rules(string password, string confirm, string? error)
    {
        var result = new PasswordValidator().Validate(new LoginDto("sam@example.com", password) { ConfirmPassword = confirm });
        // The whole error list is compared, so any extra message also fails the row.
        Assert.Equal(error is null ? [] : [error], result.Errors.Select(e => e.ErrorMessage));
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("sam.example.com", false)]
    [InlineData("sam@example.com", true)]
    public void Forgot_password_needs_an_email(string email, bool valid) =>
        Assert.Equal(valid, new ForgotPasswordValidator().Validate(new LoginDto(email, "")).IsValid);
}
