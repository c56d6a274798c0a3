using System.Globalization;
using System.Linq;
using System.Threading;
using Grasshopper.Kernel;
using Xunit;

namespace Quadaria.Tests
{
    // The DStV export of an assembled model (default target RSTAB8). Default units: m; the file holds mm.
    public class ExportTests
    {
        [Fact]
        public void TemperatureLoadIsWrittenWithADecimalPointUnderACommaLocale()
        {
            // Beam of 4 m fixed at both ends, 2.5 degrees in load case "T", exported where the locale writes 2,5.
            GH_Component a = AnalysisModels.Frame(new[] { Chain.P(0, 0), Chain.P(4, 0) }, true,
                new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0), Chain.P(4, 0)) },
                Host.Create("Loads", "Temperature").Set("T", 2.5).Set("LCase", "T"));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            string dstv;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { dstv = (string)Host.Create("ExToDStV").Wire("Model", a).Out("DStV").Single(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            string action = dstv.Split('\n').Select(l => l.Trim()).Single(l => l.Contains(".TEMPERATURE."));
            Assert.EndsWith(",.WCS_ECS.,0.0,4000,.X.,.TEMPERATURE.,2.5,2.5);", action);
        }
    }
}
