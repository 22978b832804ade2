/*
 * Joins any number of path segments from left to right with System.IO.Path.Combine. No segments
 * throws, and a single segment is returned as given.
 */
using System;

namespace Braravex
{
	public static class PathUtil
	{
		public static string Combine (params string[] pathSegments)
        {
            if (pathSegments.Length == 0)
            {
                throw new ArgumentOutOfRangeException("pathSegments");
            }

            if (pathSegments.Length == 1)
            {
                return pathSegments[0];
            }

            var currentPath = pathSegments[0];
            for (int i = 1; i < pathSegments.Length; i++)
            {
                var segment = pathSegments[i];
                // A rooted segment replaces everything before it, as Path.Combine does.
                currentPath = System.IO.Path.Combine(currentPath, segment);
            }

            return currentPath;
		}
	}
}
