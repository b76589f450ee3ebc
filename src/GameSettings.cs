using System;
using System.Drawing;
using System.Xml.Linq;

namespace Snake
{
    /// <summary>
    /// The game's settings, read from an XML file with one element a setting, and the canvas that
    /// the garden and the snake are painted on.
    /// </summary>
    class GameSettings
    {
        /// <summary>
        /// The garden's size in tiles.
        /// </summary>
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// Milliseconds between two steps.
        /// </summary>
        public int Speed { get; private set; }

        public Point StartHead { get; private set; }
        public Direction StartDirection { get; private set; }
        public int StartLength { get; private set; }

        public Brush FloorColor { get; private set; }
        public Brush SnakeColor { get; private set; }
        public Brush SnakeEyesColor { get; private set; }
        public Brush WallColor { get; private set; }
        public Brush FoodColor { get; private set; }
        public Brush FruitColor { get; private set; }

        /// <summary>
        /// Width x 30 by Height x 30 pixels, since a tile is 30 pixels.
        /// </summary>
        public Bitmap Canvas { get; private set; }

        /// <summary>
        /// Set after painting, and cleared by the engine once it has raised its CanvasChanged event.
        /// </summary>
        public bool CanvasChanged { get; set; }

        /// <summary>
        /// Reads the settings and makes the canvas. Colours are given by their names, such as Green.
        /// </summary>
        public static GameSettings LoadFromXML(string fileName)
        {
            XElement Root = XElement.Load(fileName);
            XElement Head = Root.Element("StartHead");

            var Settings = new GameSettings
            {
                Width = (int)Root.Element("Width"),
                Height = (int)Root.Element("Height"),
                Speed = (int)Root.Element("Speed"),
                StartHead = new Point((int)Head.Attribute("X"), (int)Head.Attribute("Y")),
                StartDirection = (Direction)Enum.Parse(typeof(Direction), (string)Root.Element("StartDirection")),
                StartLength = (int)Root.Element("StartLength"),
                FloorColor = LoadBrush(Root, "FloorColor"),
                SnakeColor = LoadBrush(Root, "SnakeColor"),
                SnakeEyesColor = LoadBrush(Root, "SnakeEyesColor"),
                WallColor = LoadBrush(Root, "WallColor"),
                FoodColor = LoadBrush(Root, "FoodColor"),
                FruitColor = LoadBrush(Root, "FruitColor")
            };
            Settings.Canvas = new Bitmap(Settings.Width * 30, Settings.Height * 30);

            return Settings;
        }

        private static Brush LoadBrush(XElement root, string name)
        {
            return new SolidBrush(Color.FromName((string)root.Element(name)));
        }
    }
}
