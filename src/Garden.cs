using System;
using System.Collections.Generic;
using System.Drawing;

namespace Snake
{
    /// <summary>
    /// The grid of tiles beside the snake: the walls, the food and at most one fruit.
    /// </summary>
    class Garden
    {
        private GameSettings Settings;
        private Item[,] Tiles;
        private Point Food;
        private Point Fruit;
        private Random random = new Random();

        /// <summary>
        /// The cell of the food eaten last. The head is moving onto it while new items are placed,
        /// so FreeCell leaves it out.
        /// </summary>
        private Point Eaten;

        /// <summary>
        /// Tells whether the snake holds a cell. It must be subscribed before items are placed.
        /// </summary>
        public event SnakeCheckEvent SnakeCheck = null;

        public Garden(GameSettings settings)
        {
            Settings = settings;
            Tiles = new Item[Settings.Width, Settings.Height];
        }

        /// <summary>
        /// Each of the two cells becomes a wall; the cells between them are left as they are.
        /// </summary>
        public void PlaceWall(Point first, Point second)
        {
            Tiles[first.X, first.Y] = Item.Wall;
            Tiles[second.X, second.Y] = Item.Wall;
        }

        public Item TileCheckItem(int X, int Y)
        {
            return Tiles[X, Y];
        }

        /// <summary>
        /// Puts the food on a free cell and paints it at once, since nothing else repaints the
        /// garden during a move.
        /// </summary>
        public void PlaceFood()
        {
            Food = FreeCell();
            SetTile(Food, Item.Food);
        }

        public void EatFood()
        {
            Eaten = Food;
            Remove(Food, Item.Food);
        }

        /// <summary>
        /// A fruit that still lies is taken away first, so there is at most one.
        /// </summary>
        public void PlaceFruit()
        {
            EatFruit();
            Fruit = FreeCell();
            SetTile(Fruit, Item.Fruit);
        }

        public void EatFruit()
        {
            Remove(Fruit, Item.Fruit);
        }

        /// <summary>
        /// Draws every tile: the walls, the food and the fruit on the floor.
        /// </summary>
        public void Paint()
        {
            using (Graphics grx = Graphics.FromImage(Settings.Canvas))
            {
                for (int X = 0; X < Settings.Width; X++)
                {
                    for (int Y = 0; Y < Settings.Height; Y++)
                    {
                        PaintTile(grx, X, Y);
                    }
                }
            }

            Settings.CanvasChanged = true;
        }

        /// <summary>
        /// Picks a random cell that holds nothing, that the snake does not hold, and that is not
        /// the cell just eaten.
        /// </summary>
        private Point FreeCell()
        {
            var Free = new List<Point>();

            for (int X = 0; X < Settings.Width; X++)
            {
                for (int Y = 0; Y < Settings.Height; Y++)
                {
                    if (Tiles[X, Y] == Item.Nothing && new Point(X, Y) != Eaten && !SnakeCheck(X, Y))
                    {
                        Free.Add(new Point(X, Y));
                    }
                }
            }

            return Free[random.Next(Free.Count)];
        }

        /// <summary>
        /// Clears the cell only while it still holds the item, so an item already eaten leaves
        /// whatever lies there now alone.
        /// </summary>
        private void Remove(Point cell, Item item)
        {
            if (Tiles[cell.X, cell.Y] == item)
            {
                SetTile(cell, Item.Nothing);
            }
        }

        private void SetTile(Point cell, Item item)
        {
            Tiles[cell.X, cell.Y] = item;

            using (Graphics grx = Graphics.FromImage(Settings.Canvas))
            {
                PaintTile(grx, cell.X, cell.Y);
            }

            Settings.CanvasChanged = true;
        }

        private void PaintTile(Graphics grx, int X, int Y)
        {
            Brush Color;

            switch (Tiles[X, Y])
            {
                case Item.Wall:
                    Color = Settings.WallColor;
                    break;
                case Item.Food:
                    Color = Settings.FoodColor;
                    break;
                case Item.Fruit:
                    Color = Settings.FruitColor;
                    break;
                default:
                    Color = Settings.FloorColor;
                    break;
            }

            // Tile (X,Y) starts at pixel (X*30, Y*30), as SnakeBody paints.
            grx.FillRectangle(Color, X * 30, Y * 30, 30, 30);
        }
    }
}
