using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game's example level and prints one line of state a second, then a summary.
/// </summary>
public static class Program
{
  public static void Main()
  {
    Level.Build(new Level.Settings());
    Level.Stats end = Level.Run(6, (t, s) => Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
      "t={0:0}s player at {1} hp {2:0.#}, enemies alive {3}, projectiles in flight {4}, shots counter \"{5}\"",
      t, s.playerPos, s.playerHp, s.enemiesAlive, s.inFlight, s.counterText)));
    Console.WriteLine("Done: shots fired {0}, hits taken {1}, enemies killed {2}, pickups taken {3}.",
      end.shots, end.hitsTaken, end.kills, end.pickups);
  }
}
