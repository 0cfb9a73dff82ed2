// Stand-in for the obfuscator's start-up hook: with the stand-in string table there is nothing to prepare.
public static class Bootstrapper
{
    public static void dwd()
    {
    }
}
