/*
 * Holds a payment term as plain fields behind get/set properties, with no checks or calculation,
 * so any value, including a negative day count or percent, is kept as given.
 */
namespace AcctObj
{
	public class Term : AcctObj
	{
		// Enums
		public enum eTermType
		{
			eStandard,
			eDateDriven
		}
		
		// Protected Data Members
		protected eTermType m_eType = eTermType.eStandard;
		
		protected int m_iDueInDays=0;		
		protected int m_iDiscountDay=0;		
		protected double m_dDiscountPercent=0.00;		
		
		/// <summary>
		/// Starts at 1, while every other numeric setting starts at zero.
		/// </summary>
		protected int m_iDayDue=1;		
		protected int m_iDueNextMonthDays=0;
		
		// Public Properties
		
		public eTermType TermType
		{
			get { return m_eType; }
			set { m_eType = value; }
		}
		
		public int DueInDays
		{
			get { return m_iDueInDays; }
			set { m_iDueInDays = value; }
		}
		
		public int DiscountDay
		{
			get { return m_iDiscountDay; }
			set { m_iDiscountDay = value; }
		}
		
		public int DayDue
		{
			get { return m_iDayDue; }
			set { m_iDayDue = value; }
		}
		
		public int DueNextMonthDays
		{
			get { return m_iDueNextMonthDays; }
			set { m_iDueNextMonthDays = value; }
		}

		public double DiscountPercent
		{
			get { return m_dDiscountPercent; }
			set { m_dDiscountPercent = value; }
		} 	   
	} // End Term Class
} 
