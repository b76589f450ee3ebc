using System.Media;
using System.Windows.Forms;

namespace Snake
{
    /// <summary>
    /// The game window: shows the engine's canvas, and the score and the state in its title.
    /// Left and Right turn, Space or Enter starts, P pauses.
    /// </summary>
    class MainForm : Form
    {
        private SnakeEngine Engine;
        private PictureBox Picture;

        public MainForm()
        {
            Engine = new SnakeEngine();
            // The engine raises its events without a null check, so each one is handled here.
            Engine.CanvasChanged += this.Engine_CanvasChanged;
            Engine.ScoreChanged += this.Engine_ScoreChanged;
            Engine.StateChanged += this.ShowTitle;
            Engine.Eating += SystemSounds.Beep.Play;

            Picture = new PictureBox();
            Picture.Image = Engine.Canvas;
            Picture.Size = Engine.Canvas.Size;
            Controls.Add(Picture);

            ClientSize = Picture.Size;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ShowTitle();
        }

        private void Engine_CanvasChanged()
        {
            Picture.Invalidate();
        }

        private void Engine_ScoreChanged(int score)
        {
            ShowTitle();
        }

        private void ShowTitle()
        {
            string State = Engine.State == SnakeState.Dead ? "Game over" : Engine.State.ToString();
            Text = "Snake - Score " + Engine.Score + " - " + State;
        }

        /// <summary>
        /// Takes the keys before the window would use the arrows to move the focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                    Engine.TurnLeft();
                    return true;
                case Keys.Right:
                    Engine.TurnRight();
                    return true;
                case Keys.Space:
                case Keys.Enter:
                    Engine.Start();
                    return true;
                case Keys.P:
                    Engine.Pause();
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
