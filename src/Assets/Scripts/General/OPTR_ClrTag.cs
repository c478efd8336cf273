// Colour tags for SpriteText; None adds no colour (the text keeps the colour before it)
public class OPTR_ClrTag
{
	public static string None = string.Empty;
}
