/*
 * Builds gardens with one free row that is walled round and partly held by the snake, so FreeCell
 * has one or two cells to choose from and each placement can be checked exactly.
 */
using System.Drawing;
using Xunit;

namespace Snake.Tests
{
    public class GardenTests
    {
        /// <summary>
        /// A garden of width x 3 with a snake on (1,1) to (3,1), joined and walled off as the
        /// engine does it, so the free cells are (4,1) up to (width-2,1).
        /// </summary>
        private static Garden Build(int width)
        {
            GameSettings settings = TestSettings.Load(width, 3, 3, 1, 3);
            var snake = new SnakeBody(settings);
            var tiles = new Garden(settings);
            // FreeCell calls SnakeCheck on each empty cell, so the handler is subscribed before
            // any item is placed.
            tiles.SnakeCheck += (X, Y) => snake.InBody(X, Y, true);
            for (int X = 0; X < settings.Width; X++)
            {
                // These are the top and bottom rows; PlaceWall sets only its two cells, so each
                // column needs its own call.
                tiles.PlaceWall(new Point(X, 0), new Point(X, settings.Height - 1));
            }
            for (int Y = 1; Y < settings.Height - 1; Y++)
            {
                tiles.PlaceWall(new Point(0, Y), new Point(settings.Width - 1, Y));
            }
            return tiles;
        }

        [Fact]
        public void EnginesLoops_WallOffTheBorder()
        {
            Garden tiles = Build(6);

            foreach (Point wall in new[] { new Point(0, 0), new Point(3, 0), new Point(5, 2), new Point(0, 1), new Point(5, 1) })
            {
                Assert.Equal(Item.Wall, tiles.TileCheckItem(wall.X, wall.Y));
            }
            // The snake's cells stay Nothing in the grid, since Tiles changes only through
            // PlaceWall and SetTile.
            Assert.Equal(Item.Nothing, tiles.TileCheckItem(2, 1));
        }

        [Fact]
        public void Food_LandsOnTheOnlyFreeCell_UntilEaten()
        {
            Garden tiles = Build(6);

            // With width 6 the only free cell is (4,1), so the pick is certain.
            tiles.PlaceFood();
            Assert.Equal(Item.Food, tiles.TileCheckItem(4, 1));

            tiles.EatFood();
            Assert.Equal(Item.Nothing, tiles.TileCheckItem(4, 1));
        }

        [Fact]
        public void NewFood_AvoidsTheCellJustEaten()
        {
            Garden tiles = Build(7);

            tiles.PlaceFood();
            for (int i = 0; i < 10; i++)
            {
                // With width 7 the free cells are (4,1) and (5,1). The new food must take the one
                // not just eaten, 9 - 4 = 5 or 9 - 5 = 4, and ten rounds make it unlikely that a
                // random pick passes.
                int eaten = tiles.TileCheckItem(4, 1) == Item.Food ? 4 : 5;
                tiles.EatFood();
                tiles.PlaceFood();
                Assert.Equal(Item.Food, tiles.TileCheckItem(9 - eaten, 1));
            }
        }

        [Fact]
        public void Fruit_AvoidsTheFood_ReplacesTheOldFruit_UntilEaten()
        {
            Garden tiles = Build(7);
            tiles.PlaceFood();
            int free = tiles.TileCheckItem(4, 1) == Item.Food ? 5 : 4;

            tiles.PlaceFruit();
            // The second call takes the first fruit away before picking, so the only cell left is
            // free again.
            tiles.PlaceFruit();
            Assert.Equal(Item.Fruit, tiles.TileCheckItem(free, 1));

            tiles.EatFruit();
            Assert.Equal(Item.Nothing, tiles.TileCheckItem(free, 1));
            Assert.Equal(Item.Food, tiles.TileCheckItem(9 - free, 1));
        }
    }
}
