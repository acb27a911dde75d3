namespace _Scripts.CsvDataUtil
{
    /// <summary>
    /// The one row of global.csv: rewards and the Time mode's clock (seconds).
    /// </summary>
    public class GlobalCsv
    {
        public int diaCountAD;
        public int winExp;
        public int loseExp;
        public int winMoney;
        public int loseMoney;
        public int timeModeTime;
        public int timeAddTime;

        static GlobalCsv row;

        public static GlobalCsv Get()
        {
            return row ??= CsvUtils.Load<GlobalCsv>("global")[0];
        }
    }
}
