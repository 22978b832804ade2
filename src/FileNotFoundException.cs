/*
 * Exception for a missing file whose message is "File not found under Path: " followed by the
 * given path, optionally wrapping an inner exception.
 */
using System;

namespace Braravex
{
    public class FileNotFoundException : Exception
    {
        public FileNotFoundException ()
        {
        }

        public FileNotFoundException (string path) : base ("File not found under Path: " + path)
        {
        }

        public FileNotFoundException (string path, Exception inner) : base ("File not found under Path: " + path, inner)
        {
        }
    }
}
