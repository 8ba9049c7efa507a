namespace Pelmeto
{
    /// <summary>
    /// Pola nagłówka dokumentu, do których można przypisać komórkę arkusza
    /// </summary>
    public enum eImpDokument
    {
        NieWybrano = 0,
        NumerOryginalu = 40,
        Uwagi = 210
    }
}
