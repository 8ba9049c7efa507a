namespace Pelmeto
{
    /// <summary>
    /// Rodzaj szablonu
    /// </summary>
	public enum eTypSzabl
	{
		/// <summary>
		/// Wszystkie is value zero, so an unset template type means all types.
		/// </summary>
		Wszystkie,
		Kartoteki,
		Dokumenty
	}
}
