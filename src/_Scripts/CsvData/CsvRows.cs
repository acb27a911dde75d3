/*
 * Plain row types that CsvUtils.Load fills by reflection. A header column must match a public
 * field name exactly, and array fields take the pipe-separated parts of one cell, so "1|2|3" gives
 * three elements.
 */
namespace _Scripts.CsvData
{
    // Rows of the tables in Resources/Csv; each field is filled from the column of its name.
    public class RoleCsv
    {
        public int id;
        public string resource;
        public string icon;
        public int modelType;
        public int standAct;
        public int[] dunkAct;
        public int[] cheerAct;
    }

    public class BallCsv
    {
        public int id;
        public string resource;
        public string fx;
    }

    public class SceneCsv
    {
        public int id;
    }

    public class DunkCsv
    {
        public int id;
        public int basketActID;
        public int[] touchFrame;
        public int basketActFrame;
        public int dunkActFrame;
        public float[] dunkLensSpeed;
        public int[] dunkLensFrameGroup;
        public float jumpHeight;
    }

    /// <summary>
    /// minX to maxZ bound a zone on the court, inclusive on every edge; CsvUtils.GetDunkCamera uses
    /// the first row whose zone holds the position.
    /// </summary>
    public class DunkCameraCsv
    {
        public int id;
        public float minX;
        public float maxX;
        public float minZ;
        public float maxZ;
        public float field;
        public float[] frame1Num;
        public float[] frame2Num;
        public float[] frame3Num;
        public float[] frame4Num;
    }

    /// <summary>
    /// Rows should be in ascending rankExp, because CsvUtils.GetRankByScore takes the last row
    /// whose rankExp does not exceed the score.
    /// </summary>
    public class Rank
    {
        public int id;
        public string stepName;
        public int rankExp;
    }

    public class PurchaseCsv
    {
        public int id;
        public string sku;
        public int money;
        /// <summary>
        /// Kept as text, unlike money, so the cell passes through without number parsing.
        /// </summary>
        public string price;
    }

    public class NameCsv
    {
        public string name;
    }
}
