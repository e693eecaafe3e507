/*
 * Carries the entered license key to LicenseEvent subscribers as event data.
 */
using System;

namespace Lorlevo.Licensing
{
	public class LicenseEventArgument : EventArgs
	{
		public string LicenseKey;
		public LicenseEventArgument(){}
	}
}
