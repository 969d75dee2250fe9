using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.AdminPages;

[Authorize(Roles = "cst,admin")]
[Route("/admin/sms")]
[Layout(typeof(AdminLayout))]
public partial class Sms : BaseBlazorPage<SmsViewModel>;
