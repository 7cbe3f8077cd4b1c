/*
 * Kinds of item an Item can be; ItemDetailsDlg offers every value.
 */
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public enum eItemType
    {
        eNonInventoryPart, eService, eOtherCharge, eInventoryPart, eInventoryAssembly, eDiscount
    };
}
