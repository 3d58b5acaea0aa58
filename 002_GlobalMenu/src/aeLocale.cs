/*------------------------------------------------------------------------------------------
 *
 * Locale情報(Manager)
 *
 *------------------------------------------------------------------------------------------
 */

/*========================================================================================*/
/*   Using                                                                                */
/*========================================================================================*/

/*========================================================================================*/
/*   Class                                                                                */
/*========================================================================================*/
public class aeLocale
: aeBase
{
	private string							m_country_code;							// 国コード
	private string							m_currency_code;						// 通貨コード

	public aeLocale()
	{
		// Both codes are read once when the object is created. Later changes on the device are not
		// seen by the getters.
		m_country_code = aeNativeLocale.GetCountryCode();
		m_currency_code = aeNativeLocale.GetCurrencyCode();		
	}

	public override void Dispose()
	{
		// After Dispose both getters return null.
		m_country_code = null;		
		m_currency_code = null;		
	}

	/**
	 * @brief 国コード
	 */
	public string GetCountryCode()
	{
		return m_country_code;
	}

	/**
	 * @brief 通貨コード
	 */
	public string GetCurrencyCode()
	{
		return m_currency_code;
	}

}
