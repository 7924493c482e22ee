/*
 * Creates the game, runs it and disposes of it when the run returns.
 */
namespace FractureHD
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (GameSystem game = new GameSystem())
            {
                game.Run();
            }
        }
    }
}
