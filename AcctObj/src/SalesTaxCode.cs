/*
 * Sales tax code record that adds only an IsTaxable flag, false by default, to the AcctObj base
 * and declares no field mapping of its own.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class SalesTaxCode : AcctObj
    {
        protected Boolean m_bIsTaxable = false;

        public SalesTaxCode()
        {
        }
        public Boolean IsTaxable
        {
            get
            {
                return m_bIsTaxable;
            }
            set
            {
                m_bIsTaxable = value;
            }
        }
    }//end class SalesTaxCode
}
