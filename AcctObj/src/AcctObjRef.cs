/*
 * Moves ID and FullName between the object and named data fields: GetDataFields names the two
 * fields under a prefix, UpdateFromFields reads their values into the properties, and
 * ConvertToFields fills the manager's existing list from the properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
  public class AcctObjRef : AcctObj
  {
    public override List<DataField> GetDataFields(string sPrefix)
    {
      List<DataField> dfList = new List<DataField>();
      dfList.Add(new DataField(sPrefix + "ID"));
      dfList.Add(new DataField(sPrefix + "Full Name"));
      return dfList;
    }
    
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      if (null != (df = GetDataField(dfList, "ID")))
      { 
        // An empty value leaves ID unchanged, so a blank field never clears it; FullName below
        // follows the same rule.
        if ( (String.Empty != df.Value.ToString())) 
        { 
          ID = df.Value.ToString();
        }
      }
      if (null != (df = GetDataField(dfList, "Full Name")))
      { 
        if ( (String.Empty != df.Value.ToString())) 
        { 
          FullName = df.Value.ToString();
        }
      }
    }
    
    public override List<DataField> ConvertToFields(DataFieldMgr mgr)
    {
      // With no field list there is nothing to fill, so null is returned; a name not found in the
      // list is skipped.
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      if (null != (df = GetDataField(mgr.Fields, "ID")))
      { 
        df.Value = ID;
      }
      if (null != (df = GetDataField(mgr.Fields, "Full Name")))
      { 
        df.Value = FullName;
      }

      return mgr.Fields;
    }
  }
}
