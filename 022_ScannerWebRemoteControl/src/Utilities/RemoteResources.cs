/*
 * Builds URLs for remote-control icons and videos, each followed by a query string of the ticks
 * taken at startup, so the URLs change after each server restart.
 */
using System;

namespace ScannerWebRemoteControl.Utilities
{
    public static class RemoteResources
    {
        public static string UpdateString { get; } = "?" + DateTime.Now.Ticks.ToString();

        public static string GetIcon(string filename)
            { return System.IO.Path.Combine("/images/RemoteIcons", filename + UpdateString); }

        public static string GetVideo(string filename)
            { return System.IO.Path.Combine("/videos/RemoteVideos", filename + UpdateString); }
    }
}
