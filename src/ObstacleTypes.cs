/// <summary>
/// Seven obstacle kinds, each coded with the digit in its name.
/// </summary>
public enum ObstacleTypes {
  OBSTACLE_0 = 0,
  OBSTACLE_1 = 1,
  OBSTACLE_2 = 2,
  OBSTACLE_3 = 3,
  OBSTACLE_4 = 4,
  OBSTACLE_5 = 5,
  OBSTACLE_6 = 6,
}
