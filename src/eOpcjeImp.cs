namespace Pelmeto
{
    /// <summary>
    /// Opcje importu
    /// </summary>
	public enum eOpcjeImp
	{
		/// <summary>
		/// Values are implicit from zero, so reordering changes their numbers.
		/// </summary>
		Dodawanie,
		Aktual,
		DodawaniAktual,
	}
}
