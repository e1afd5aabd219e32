/*
 * Maps each share destination of the settings onto the cloud tool's own destination type, one case
 * for one case; a value outside the five named cases, such as a destination with no cloud
 * counterpart, throws.
 */
namespace TELSALIA.Logic.IO.Cloud
{
	using System;

	using BelmetorCloud;
	using IxnoRel.Settings.Group;

	/// <summary>
	/// Translates the share destination of the settings into the destination the cloud tool takes.
	/// </summary>
	public static class ShareDestinationExtensions
	{
		public static OneDestinationType ToBelmetorCloudType(this ShareDestinationType share)
		{
			switch (share)
			{
				case ShareDestinationType.Dropbox:           return OneDestinationType.Dropbox;
				case ShareDestinationType.GoogleDrive:       return OneDestinationType.GoogleDrive;
				case ShareDestinationType.MicrosoftOneDrive: return OneDestinationType.MicrosoftOneDrive;
				case ShareDestinationType.Box:               return OneDestinationType.Box;
				case ShareDestinationType.AutodeskPlm360:    return OneDestinationType.AutodeskPlm360;

				default:
					// A value with no cloud counterpart fails here rather than being passed on as
					// some other destination.
					throw new ArgumentOutOfRangeException(nameof(share), share, "No cloud destination");
			}
		}
	}
}
