using System;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: builds the scene, gives two seconds for the deal, then reads one
    /// command a line until the input ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene.Build();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Commands.Execute(line);
            }
        }
    }
}
