/*
 * Holds the 0.0 version that marks an unknown or missing version.
 */
using System;

namespace EldaTec
{
    public static class Const
    {
        public static readonly Version Zero = new Version();
    }
}
