using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    [Collection("Program")]
    public class StartupTests
    {
        private readonly RunningProgram program;

        public StartupTests(RunningProgram program)
        {
            this.program = program;
        }

        [Fact]
        public void TheProgramStartsWithItsMenusAndWindows()
        {
            string[] menus = program.Ui(() => program.Form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToArray());

            Assert.Equal(new[] { "Files", "View", "Display", "ENC", "MCG", "RNC", "IMG", "Tiles", "Route", "Waypoints", "AIS", "GPS", "Alarms", "Xtools", "Help" }, menus);
            Assert.Same(program.Form, ClassForms.formMarinePlotter);
            Assert.NotNull(ClassForms.formGPS);
            Assert.NotNull(ClassForms.formTileCacheManager);
        }
    }
}
