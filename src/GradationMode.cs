namespace Magjector
{
  /// <summary>
  /// How a background gradation runs: four linear directions, then three radial centres. Stored
  /// as numbers in settings and board files.
  /// </summary>
  public enum GradationMode
  {
    Horizontal = 0,
    Vertical = 1,
    ForwardDiagonal = 2,
    BackwardDiagonal = 3,
    Ceiling = 4,
    Middle = 5,
    Floor = 6,
  }
}
