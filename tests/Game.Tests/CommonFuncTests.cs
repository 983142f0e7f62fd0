using Xunit;

// The rules CommonFunc keeps for every screen: the server's dates, the data files' places and the
// line breaks of window texts.
public class CommonFuncTests
{
	static readonly string dataDir = Directory.CreateTempSubdirectory("commonfunc-").FullName;

	static CommonFuncTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		UnityEngine.PlayerLoop.SetScreen(1136, 640);		// the design width: a font pixel is a screen pixel
	}

	[Fact]
	public void DatesFromTheServerAreReadInEveryShapeItSends()
	{
		var f = CommonFunc.Instance();
		Assert.Equal(new DateTime(2015, 3, 9, 7, 5, 1), f.setDateTime("2015-03-09 07:05:01"));
		Assert.Equal(new DateTime(2015, 3, 9), f.setDateTime("2015/03/09"));
		Assert.Equal(new DateTime(1970, 1, 1), f.setDateTime("0000-00-00 00:00:00"));	// never set
		Assert.Equal(new DateTime(1970, 1, 1), f.setDateTime(""));
		Assert.Equal(new[] { 2016, 2, 29, 23, 59, 0 }, f.splitDateTime("2016-02-29 23:59:00"));
		Assert.Equal("2015-03-09 07:05:01", f.changeDateTime(new DateTime(2015, 3, 9, 7, 5, 1)));
		Assert.Equal(86400 + 3661, f.getUnixTime(1970, 1, 2, 1, 1, 1));
	}

	[Fact]
	public void ConstellationChangesOnItsFirstDay()
	{
		var f = CommonFunc.Instance();
		Assert.Equal(0, f.getConstellationKind(new DateTime(2000, 1, 19)));
		Assert.Equal(1, f.getConstellationKind(new DateTime(2000, 1, 20)));
		Assert.Equal(0, f.getConstellationKind(new DateTime(2000, 12, 31)));
		Assert.NotEqual(f.getgetConstellationName(0), f.getgetConstellationName(1));
	}

	[Fact]
	public void FilesLiveInTheDataFolderAndTheCacheByLocation()
	{
		var f = CommonFunc.Instance();
		File.WriteAllText(Path.Combine(dataDir, "uuid"), "x");
		Assert.True(f.fileExists("uuid", 0));
		Assert.False(f.fileExists("uuid", 2));
		f.fileDelete("uuid", 0, false);
		Assert.False(File.Exists(Path.Combine(dataDir, "uuid")));
		Assert.Throws<FileNotFoundException>(() => f.fileDelete("uuid", 0, true));
	}

	[Fact]
	public void LongTextsBreakToTheWidthWithoutPunctuationStartingALine()
	{
		var f = CommonFunc.Instance();
		Assert.Equal("あい\nうえ\nお", f.setAutomaticCarrierReturn3D("あいうえお", 10, 25));
		Assert.Equal("あい。", f.setAutomaticCarrierReturn3D("あい。", 10, 20));		// 。 stays on its line
		Assert.Equal("あ\n「い", f.setAutomaticCarrierReturn3D("あ「い", 10, 20));	// 「 goes with its text
		Assert.Equal("ab\ncd", f.setAutomaticCarrierReturn3D("ab\ncd", 10, 100));	// breaks kept
	}
}
