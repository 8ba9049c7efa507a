namespace Pelmeto
{
    /// <summary>
    /// Rodzaj importowanej kartoteki
    /// </summary>
	public enum eTypKartoteki
	{
		/// <summary>
		/// Wszystkie is the first member, so it is the default value zero.
		/// </summary>
		Wszystkie,
		Kontrahenci,
		Towary,
		Dokumenty
	}
}
