namespace Pelmeto
{
    /// <summary>
    /// Rodzaj definiowanego pola
    /// </summary>
	public enum eTypPola
	{
		/// <summary>
		/// Wszystkie is value zero and the default; Kart members are record fields, Dok members
		/// document fields.
		/// </summary>
		Wszystkie,
		KartKh, 
		KartTw,
		DokKh,
		DokTw,
		DokDok,
		DokPoz
	}
}
