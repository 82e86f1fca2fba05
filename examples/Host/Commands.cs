// The host's commands: load, frames, click, send, touch, trigger, notify, screen.
using System;

namespace Host
{
    public static class Commands
    {
        // Runs one command line and returns what it prints.
        public static string Execute(string line)
        {
            return "";
        }
    }
}
