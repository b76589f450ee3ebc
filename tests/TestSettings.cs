using System.IO;
using Xunit;

// SnakeEngine reads settings.xml from the working directory, which all tests share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Snake.Tests
{
    /// <summary>
    /// Writes settings files for the tests.
    /// </summary>
    static class TestSettings
    {
        /// <summary>
        /// Writes settings.xml into a new folder and returns the folder.
        /// </summary>
        public static string Write(int width, int height, int headX, int headY, int length)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "settings.xml"),
                "<Settings><Width>" + width + "</Width><Height>" + height + "</Height><Speed>20</Speed>"
                + "<StartHead X='" + headX + "' Y='" + headY + "' /><StartDirection>Right</StartDirection>"
                + "<StartLength>" + length + "</StartLength><FloorColor>Black</FloorColor><SnakeColor>Green</SnakeColor>"
                + "<SnakeEyesColor>Yellow</SnakeEyesColor><WallColor>Gray</WallColor><FoodColor>Red</FoodColor>"
                + "<FruitColor>Orange</FruitColor></Settings>");
            return folder;
        }

        public static GameSettings Load(int width, int height, int headX, int headY, int length)
        {
            return GameSettings.LoadFromXML(Path.Combine(Write(width, height, headX, headY, length), "settings.xml"));
        }
    }
}
