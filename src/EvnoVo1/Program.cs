namespace EvnoVo1
{
    /// <summary>
    /// The start: creates the game and runs it.
    /// </summary>
    public static class Program
    {
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
