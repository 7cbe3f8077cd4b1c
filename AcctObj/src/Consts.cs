/*
 * Holds one shared read-only DateTime for use as a default date.
 */
using System;

namespace AcctObj
{
    public class Consts
    {
        public static readonly DateTime DefaultDate = new DateTime(2000, 1, 1);
    }
}
