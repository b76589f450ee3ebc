/*
 * Checks that LoadFromXML returns the values TestSettings writes, with the canvas sized at 30
 * pixels a tile, and that the settings.xml beside the test binary loads.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Snake.Tests
{
    public class GameSettingsTests
    {
        [Fact]
        public void LoadFromXML_GivesTheValuesOfTheFile()
        {
            GameSettings settings = TestSettings.Load(12, 9, 4, 3, 5);

            Assert.Equal(12, settings.Width);
            Assert.Equal(9, settings.Height);
            Assert.Equal(20, settings.Speed);
            Assert.Equal(new Point(4, 3), settings.StartHead);
            Assert.Equal(Direction.Right, settings.StartDirection);
            Assert.Equal(5, settings.StartLength);
            // ToArgb compares only the colour value, however each Color was made.
            Assert.Equal(Color.Green.ToArgb(), ((SolidBrush)settings.SnakeColor).Color.ToArgb());
            // 12 tiles x 30 = 360 pixels wide and 9 x 30 = 270 pixels high.
            Assert.Equal(new Size(360, 270), settings.Canvas.Size);
        }

        [Fact]
        public void ShippedSettings_Load()
        {
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.xml");

            Assert.Equal(Direction.Right, GameSettings.LoadFromXML(shipped).StartDirection);
        }
    }
}
