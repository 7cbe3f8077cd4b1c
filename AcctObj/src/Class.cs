/*
 * Extends AcctObj with a single flag, exposed through IsActive, that marks the object active.
 */
using Core;

namespace AcctObj
{
  public class Class : AcctObj
  {
    protected bool m_bIsActive;

    public bool IsActive
    {
      get { return m_bIsActive; }
      set { m_bIsActive = value; }
    }
  }
}
