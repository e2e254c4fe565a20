/*
 * Holds a button's caption and the action to run when it is chosen.
 */
using System;

namespace Installer.Core.Services
{
	public class AlertButton
	{
		public string ButtonName { get; set; }
		public Action Action { get; set; }
		public AlertButton(string btnName)
		{
			this.ButtonName = btnName;
		}
	}
}
