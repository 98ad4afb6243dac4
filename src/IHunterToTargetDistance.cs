/// <summary>
/// Each method tests the board square at x, y. The accessible checks each take one side's
/// perspective.
/// </summary>
public interface IHunterToTargetDistance {
  bool isHunter(int x, int y);

  bool isProtector(int x, int y);

  bool isTarget(int x, int y);

  bool isScout(int x, int y);

  /// <summary>
  /// From the defensive perspective (-1)
  /// </summary>
  bool accessibleDefender(int x, int y);

  /// <summary>
  /// From the attackers perspective (1)
  /// </summary>
  bool accessibleAttacker(int x, int y);
}
