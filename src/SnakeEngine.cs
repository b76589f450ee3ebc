/*
 * Runs one game: it loads settings, builds the snake and the garden, walls the border and lets a
 * Windows Forms timer call the snake's Move on each tick. For each target cell the snake asks
 * Snake_OnMove, which updates score and food and returns the item so the snake can grow or die;
 * Snake_OnDead stops the timer. After each tick the shared Settings.CanvasChanged flag becomes a
 * CanvasChanged event. All four public events are invoked directly, so the host needs handlers on
 * them before Start.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Snake
{
    public class SnakeEngine
    {
        public event EmptyEvent CanvasChanged = null;

        public Bitmap Canvas { get { return Settings.Canvas; } }

        public event ScoreEvent ScoreChanged = null;
        public event EmptyEvent StateChanged = null;
        public event EmptyEvent Eating = null;

        public int Score { get; private set; }

        public SnakeState State { get; private set; }

        private SnakeBody Snake;
        private Garden Tiles;
        private Timer Stepper;
        private GameSettings Settings;
        private Random random;

        private int MoveCount;

        public SnakeEngine()
        {
            Settings = GameSettings.LoadFromXML("settings.xml");
            Snake = new SnakeBody(Settings);
            Snake.OnMove += this.Snake_OnMove;
            Snake.OnDead += this.Snake_OnDead;
            Tiles = new Garden(Settings);
            Tiles.SnakeCheck += this.Tiles_Check;
            // Each column passes its top and bottom cells and each inner row its left and right
            // cells; the second loop runs from 1 to Height-2 so the first and last rows aren't
            // passed again.
            for (int X = 0; X < Settings.Width; X++)
            {
                Tiles.PlaceWall(new Point(X, 0), new Point(X, Settings.Height - 1));
            }
            for (int Y = 1; Y < Settings.Height - 1; Y++)
            {
                Tiles.PlaceWall(new Point(0, Y), new Point(Settings.Width - 1, Y));
            }
            Stepper = new Timer();
            // Speed is the tick interval in milliseconds; this timer raises Tick on the UI thread.
            Stepper.Interval = Settings.Speed;
            Stepper.Tick += MoveSnake;
            random = new Random();
            this.Score = 0;
            this.MoveCount = 0;
            State = SnakeState.Waiting;
        }
        /// <summary>
        /// Lets the garden test a cell against the whole snake, tail included.
        /// </summary>
        private bool Tiles_Check(int X, int Y)
        {
            return Snake.InBody(X, Y, true);
        }
        private void Snake_OnDead()
        {
            this.State = SnakeState.Dead;
            Stepper.Stop();
            this.StateChanged();
        }
        private Item Snake_OnMove(int X, int Y)
        {
            var item = Tiles.TileCheckItem(X, Y);
            switch (item)
            {
                case Item.Nothing:
                    this.MoveCount++;
                    // Longer snakes score survival points faster: with Length 10, Length/2 is 5,
                    // so a point comes when MoveCount reaches 18 (18+5 > 22); with Length 2 it
                    // takes 22 moves.
                    if ((MoveCount + this.Snake.Length / 2) > 22)
                    {
                        MoveCount = 0;
                        Score += 1;
                        ScoreChanged(Score);
                    }
                    break;
                case Item.Food:
                    this.Score += 10;
                    this.ScoreChanged(Score);
                    Tiles.EatFood();
                    Tiles.PlaceFood();
                    // Next(0,5) returns 0 to 4, so fruit appears after about one food in five.
                    if (this.random.Next(0, 5) == 0)
                    {
                        Tiles.PlaceFruit();
                    }
                    this.Eating();
                    break;
                case Item.Fruit:
                    this.Score += 20;
                    ScoreChanged(Score);
                    Tiles.EatFruit();
                    this.Eating();
                    break;
            }
            // The snake uses this answer: Food makes it grow and Wall kills it.
            return item;
        }
        private void MoveSnake(object sender, EventArgs e)
        {
            this.Snake.Move();
            // Only ticks that repainted raise CanvasChanged, and the flag is cleared afterwards.
            if (Settings.CanvasChanged)
            {
                CanvasChanged();
                Settings.CanvasChanged = false;
            }
        }
        public void Start()
        {
            // A fresh body replaces the dead one and needs its own handlers; leftover food is
            // removed before new food is placed below.
            if (this.State == SnakeState.Dead)
            {
                Snake = new SnakeBody(Settings);
                Snake.OnMove += this.Snake_OnMove;
                Snake.OnDead += this.Snake_OnDead;
                Tiles.EatFood();
                this.Score = 0;
                this.MoveCount = 0;
                ScoreChanged(0);
            }
            // A paused game skips this block and resumes without a redraw.
            if (this.State == SnakeState.Waiting || this.State == SnakeState.Dead)
            {
                using (Graphics grx = Graphics.FromImage(Settings.Canvas))
                {
                    grx.FillRectangle(Settings.FloorColor, grx.ClipBounds);
                }
                Tiles.PlaceFood();
                Tiles.Paint();
                Snake.Paint();
                CanvasChanged();
            }
            if (State != SnakeState.Running)
            {
                Stepper.Start();
                State = SnakeState.Running;
                StateChanged();
            }
        }
        public void TurnLeft()
        {
            if (State == SnakeState.Running)
            {
                this.Snake.Turn(DirectionChange.ToLeft);
            }
        }
        public void TurnRight()
        {
            if (State == SnakeState.Running)
            {
                this.Snake.Turn(DirectionChange.ToRight);
            }
        }
        public void Pause()
        {
            if (this.State == SnakeState.Running)
            {
                this.Stepper.Stop();
                State = SnakeState.Paused;
                this.StateChanged();
            }
        }
    }
}
