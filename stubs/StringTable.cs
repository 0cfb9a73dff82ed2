// Stand-in for the obfuscator's string table: the program's own texts stay hidden, and each id
// gives a name made from it ("s" + id), so XPath, attribute names, JSON keys and file names stay valid.
public static class StringTable
{
    public static string dtl(int id)
    {
        return "s" + id;
    }
}
