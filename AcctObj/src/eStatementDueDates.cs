/*
 * Aging buckets for statement due dates, from current to over 90 days past due.
 */
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public enum eStatementDueDates
    {
        eCurrent, e1_30_PastDue, e31_60_PastDue, e61_90_PastDue, eOver90_PastDue
    };
}
