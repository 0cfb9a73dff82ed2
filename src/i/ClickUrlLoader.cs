namespace i
{
    public class ClickUrlLoader
    {
        public static object ConfigKeyTwo = "";     // names the second file list
    }
}
