namespace Pelmeto
{
    /// <summary>
    /// Pola pozycji dokumentu, do których można przypisać kolumnę importu
    /// </summary>
    public enum eImpPozycja
    {
        NieWybrano = 0,
        SymbolMagazyn = 2,
        SymbolPodatku = 10,
        Ilosc = 20,
        CenaNetto = 30,
        CenaBrutto = 31,
        Opis = 40
    }
}
