/*
 * Minimal component base that gives derived pages an IsBusy flag.
 */
using Prilaren.Abstractions.Forms;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Pages
{
	public class BaseRevivePage : ComponentBase
	{
		protected bool IsBusy { get; set; }
	}
}
