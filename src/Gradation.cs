/*
 * Holds a two-color gradient setting that can be loaded from and saved to application settings,
 * turned into a flat JSON-style string and back, and made into a GDI+ brush for a rectangle.
 * FromJson starts from the settings-based constructor, so keys missing from the string keep the
 * stored defaults. ToJson always writes all six keys in a fixed order. CreateBrush first blends
 * the two colors by FromWalkUp and ToWalkUp, then picks a linear brush or an elliptical path brush
 * by Mode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Magjector
{
  [Serializable]
  public class Gradation
  {
    /// <summary>
    /// Key names shared by ToJson and FromJson; renaming one makes strings written with the old
    /// name fail to parse.
    /// </summary>
    private const string FROM_COLOR = "FromColor";
    private const string TO_COLOR = "ToColor";
    private const string FROM_WALKUP = "FromWalkUp";
    private const string TO_WALKUP = "ToWalkUp";
    private const string MODE = "Mode";
    private const string GAMMA_CORRECTION = "GammaCorrection";

    public Color FromColor { get; set; }
    public Color ToColor { get; set; }
    /// <summary>
    /// Blend factors used by GetMiddleColor: 1 yields FromColor, 0 yields ToColor; nothing here
    /// clamps them.
    /// </summary>
    public float FromWalkUp { get; set; }
    public float ToWalkUp { get; set; }
    public GradationMode Mode { get; set; }
    public bool GammaCorrection { get; set; }

    /// <summary>
    /// Reads the same six settings that SaveDefault writes.
    /// </summary>
    public Gradation()
    {
      this.FromColor = Properties.Settings.Default.GradationFromColor;
      this.ToColor = Properties.Settings.Default.GradationToColor;
      this.FromWalkUp = Properties.Settings.Default.GradationFromWalkUp;
      this.ToWalkUp = Properties.Settings.Default.GradationToWalkUp;
      this.Mode = (GradationMode)Properties.Settings.Default.GradationMode;
      this.GammaCorrection = Properties.Settings.Default.GradationGammanCorrection;
    }

    public Gradation(Color fromColor, Color toColor, float fromWalkUp, float toWalkUp, GradationMode mode, bool gamma)
    {
      this.FromColor = fromColor;
      this.ToColor = toColor;
      this.FromWalkUp = fromWalkUp;
      this.ToWalkUp = toWalkUp;
      this.Mode = mode;
      this.GammaCorrection = gamma;
    }

    public Gradation(Gradation source)
    {
      this.FromColor = source.FromColor;
      this.ToColor = source.ToColor;
      this.FromWalkUp = source.FromWalkUp;
      this.ToWalkUp = source.ToWalkUp;
      this.Mode = source.Mode;
      this.GammaCorrection = source.GammaCorrection;
    }

    /// <summary>
    /// Returns null for empty input, missing braces, a pair without exactly one colon, an unquoted
    /// or unknown key, or any parse exception. Duplicate keys are accepted and the last one wins.
    /// </summary>
    public static Gradation FromJson(String json)
    {
      if (String.IsNullOrEmpty(json))
      {
        return null;
      }
      if (!json.StartsWith("{") || !json.EndsWith("}"))
      {
        return null;
      }
      var result = new Gradation();
      // Splitting on ',' and ':' ignores quoting, so only flat values like ToJson's output can be
      // read; a space before a key's quote makes it fail the quote check.
      String[] nameValusPairs = json.Substring(1, json.Length - 2).Split(',');
      try
      {
        foreach (String nameValuePair in nameValusPairs)
        {
          String[] values = nameValuePair.Split(':');
          if (values.Length != 2)
          {
            return null;
          }
          String name = values[0];
          if (!name.StartsWith("\"") || !name.EndsWith("\""))
          {
            return null;
          }
          String value = values[1];
          switch (name.Substring(1, name.Length - 2))
          {
          case FROM_COLOR:
            result.FromColor = Color.FromArgb(int.Parse(value));
            break;
          case TO_COLOR:
            result.ToColor = Color.FromArgb(int.Parse(value));
            break;
          case FROM_WALKUP:
            result.FromWalkUp = float.Parse(value, CultureInfo.InvariantCulture);
            break;
          case TO_WALKUP:
            result.ToWalkUp = float.Parse(value, CultureInfo.InvariantCulture);
            break;
          case MODE:
            result.Mode = (GradationMode)int.Parse(value);
            break;
          case GAMMA_CORRECTION:
            // bool.Parse reads back ToJson's "True"/"False" regardless of case.
            result.GammaCorrection = bool.Parse(value);
            break;
          default:
            return null;
          }
        }
      }
      catch (Exception)
      {
        return null;
      }
      return result;
    }

    public String ToJson()
    {
      StringBuilder jsonBuilder = new StringBuilder();
      String connecter = "{";
      // The lambda captures connecter, so the first pair is prefixed with "{" and every later one
      // with ",", e.g. {"FromColor":-1,"ToColor":...}.
      Action<String, String> builder = (String name, String value) =>
      {
        jsonBuilder.Append(connecter + "\"" + name + "\":" + value);
        connecter = ",";
      };
      builder(FROM_COLOR, FromColor.ToArgb().ToString());
      builder(TO_COLOR, ToColor.ToArgb().ToString());
      builder(FROM_WALKUP, FromWalkUp.ToString(CultureInfo.InvariantCulture));
      builder(TO_WALKUP, ToWalkUp.ToString(CultureInfo.InvariantCulture));
      builder(MODE, ((Int32)Mode).ToString());
      // Values are written unquoted; booleans come out as "True" or "False".
      builder(GAMMA_CORRECTION, GammaCorrection.ToString());

      jsonBuilder.Append("}");

      return jsonBuilder.ToString();
    }

    /// <summary>
    /// Only sets the in-memory settings; they are kept across runs only if
    /// Properties.Settings.Default.Save() is called.
    /// </summary>
    public void SaveDefault()
    {
      Properties.Settings.Default.GradationFromColor = this.FromColor;
      Properties.Settings.Default.GradationToColor = this.ToColor;
      Properties.Settings.Default.GradationFromWalkUp = this.FromWalkUp;
      Properties.Settings.Default.GradationToWalkUp = this.ToWalkUp;
      Properties.Settings.Default.GradationMode = (Int32)this.Mode;
      Properties.Settings.Default.GradationGammanCorrection = this.GammaCorrection;
    }

    public Brush CreateBrush(RectangleF rectangle)
    {
      // Each end color is a blend: with red channels 255 and 0 and FromWalkUp 0.25, R =
      // (255-0)*0.25+0 = 63. Alpha is dropped, so both results are opaque.
      Color fromColor = GetMiddleColor(this.FromColor, this.ToColor, this.FromWalkUp);
      Color toColor = GetMiddleColor(this.FromColor, this.ToColor, this.ToWalkUp);

      // Liner
      var lm = new[]
      {
        new { Mode = GradationMode.Horizontal, LinearMode = LinearGradientMode.Horizontal },
        new { Mode = GradationMode.Vertical, LinearMode = LinearGradientMode.Vertical },
        new { Mode = GradationMode.ForwardDiagonal, LinearMode = LinearGradientMode.ForwardDiagonal },
        new { Mode = GradationMode.BackwardDiagonal, LinearMode = LinearGradientMode.BackwardDiagonal },
      }.FirstOrDefault(m => m.Mode == this.Mode);
      // Anonymous types are reference types, so FirstOrDefault gives null when Mode is not a
      // linear mode.
      if (lm != null)
      {
        return new LinearGradientBrush(rectangle, fromColor, toColor, lm.LinearMode) { GammaCorrection = this.GammaCorrection };
      }

      // Path
      var pm = new[]
      {
        new { Mode = GradationMode.Ceiling, CenterX = 0.5, CenterY = -0.1 },
        new { Mode = GradationMode.Middle, CenterX = 0.5, CenterY = 0.5 },
        new { Mode = GradationMode.Floor, CenterX = 0.5, CenterY = 1.1 },
      }.FirstOrDefault(m => m.Mode == this.Mode);
      if (pm != null)
      {
        // The center is a fraction of the rectangle; Ceiling puts it 10% of the height above the
        // top, Floor 10% below the bottom.
        double centerX = rectangle.Left + rectangle.Width * pm.CenterX;
        double centerY = rectangle.Top + rectangle.Height * pm.CenterY;
        double xMax = Math.Max(Math.Abs(rectangle.Left - centerX), Math.Abs(rectangle.Right - centerX));
        double yMax = Math.Max(Math.Abs(rectangle.Top - centerY), Math.Abs(rectangle.Bottom - centerY));
        double hwRatio = rectangle.Height / rectangle.Width;
        // With b = hwRatio·a, the ellipse passes through the corner (xMax, yMax) when a =
        // sqrt(xMax² + yMax²/hwRatio²), and the 1.01 factors push it slightly outside. Example: a
        // 100x50 Middle rectangle gives xMax 50, yMax 25, ratio 0.5, a ≈ 71.42, b ≈ 36.07.
        double a = Math.Sqrt(xMax * xMax + yMax * yMax / (hwRatio * hwRatio)) * 1.01;
        double b = hwRatio * a * 1.01;
        var path = new GraphicsPath();
        path.AddEllipse((float)(centerX - a), (float)(centerY - b), (float)(a * 2), (float)(b * 2));
        var brush = new PathGradientBrush(path);
        path.Dispose();
        brush.CenterColor = fromColor;
        // One surround color covers the whole ellipse outline.
        brush.SurroundColors = new[] { toColor };
        return brush;
      }

      // Reached for any Mode in neither table; callers get no brush.
      return null;
    }

    /// <summary>
    /// True only for the four linear modes, the only ones where CreateBrush applies
    /// GammaCorrection.
    /// </summary>
    public bool IsGammanCorrectionEnable()
    {
      var modeList = new[] { GradationMode.Vertical, GradationMode.Horizontal, GradationMode.ForwardDiagonal, GradationMode.BackwardDiagonal };
      return modeList.Contains(this.Mode);
    }

    private Color GetMiddleColor(Color fromColor, Color toColor, float walkUp)
    {
      // Linear interpolation per channel, truncated toward zero. A walkUp outside 0..1 can give a
      // channel outside 0..255, which makes Color.FromArgb throw ArgumentException.
      Func<Int32, Int32, Int32> func = (Int32 f, Int32 t) => (Int32)((f - t) * walkUp) + t;
      return Color.FromArgb(func(fromColor.R, toColor.R), func(fromColor.G, toColor.G), func(fromColor.B, toColor.B));
    }
  }
}
