// Stand-in for SharePoint's web part property attributes, not SharePoint itself: they only mark a
// property; the stand-in host stores nothing.
using System;

namespace Microsoft.SharePoint.WebPartPages
{
	public enum Storage
	{
		Shared
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class WebPartStorageAttribute : Attribute
	{
		public WebPartStorageAttribute(Storage storage)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class FriendlyNameAttribute : Attribute
	{
		public FriendlyNameAttribute(string name)
		{
		}
	}
}
