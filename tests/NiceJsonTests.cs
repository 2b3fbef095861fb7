/*
 * Tests the NiceJson parser and writers. One sample covers escapes, numbers in int, float and
 * exponent form, true, false, null and empty containers. Compact and pretty output both parse back
 * to the same compact text. Malformed text, including trailing content, yields null rather than an
 * exception.
 */
using System.Globalization;
using NiceJson;
using Xunit;

public class NiceJsonTests
{
	private const string Sample = "{\"name\":\"Red \\\"Comet\\\"\\n\\u0001\",\"speed\":12.5,\"laps\":[3,-2e2,true,false,null],\"empty\":{},\"none\":[]}";

	[Fact]
	public void ParsesEveryKindOfValueAndReadsNumbers()
	{
		JsonObject root = (JsonObject)JsonNode.ParseJsonString(Sample);
		JsonArray laps = (JsonArray)root["laps"];

		Assert.Equal("Red \"Comet\"\n\u0001", root["name"].ToString());
		Assert.Equal(12.5f, (float)root["speed"]);
		Assert.Equal(3, (int)laps[0]);
		// -2e2 reads back as -200.
		Assert.Equal(-200f, (float)laps[1]);
		Assert.Equal(true, ((JsonBasic)laps[2]).ValueObject);
		Assert.Equal(false, ((JsonBasic)laps[3]).ValueObject);
		Assert.Null(((JsonBasic)laps[4]).ValueObject);
		Assert.Equal(5, laps.Count);
		Assert.Equal(0, ((JsonObject)root["empty"]).Count);
	}

	[Fact]
	public void CompactAndPrettyTextParseBackToTheSame()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture writes 12,5 by default, so the pretty output still holding 12.5 shows
		// that number writing ignores the current culture. The culture is restored before the
		// asserts.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		JsonNode root = JsonNode.ParseJsonString(Sample);
		string compact = root.ToJsonString();
		string pretty = root.ToJsonPrettyPrintString();
		CultureInfo.CurrentCulture = culture;

		Assert.Contains("\n\t\"speed\": 12.5,", pretty);
		Assert.Equal(compact, JsonNode.ParseJsonString(compact).ToJsonString());
		Assert.Equal(compact, JsonNode.ParseJsonString(pretty).ToJsonString());
	}

	[Theory]
	[InlineData("")]
	[InlineData("{\"a\":1")]
	[InlineData("{\"a\" 1}")]
	[InlineData("[1,]")]
	[InlineData("tru")]
	[InlineData("\"open")]
	[InlineData("\"bad \\x escape\"")]
	[InlineData("[1] 2")]
	public void TextThatIsNotJsonGivesNull(string text)
	{
		Assert.Null(JsonNode.ParseJsonString(text));
	}
}
