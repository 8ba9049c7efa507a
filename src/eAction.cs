namespace Pelmeto
{
    /// <summary>
    /// Akcja formularza edycji
    /// </summary>
    public enum eAction
    {
        Dodaj,
        Edytuj,
        Powiel
    }
}
