/*
 * Builds a fixed catalog of GUI textures loaded from Unity Resources, plus rectangles that cut
 * window textures into nine-slice or three-slice pieces. For each group, the constructor first
 * fills a name-to-path dictionary, then loads each texture by looking up its path under the same
 * key. This means a path entry must exist before its texture line runs, and the two dictionaries
 * share keys. After loading, it calls setRcUvs, which fills onePanelRcUvs and popRcUvs using the
 * two slicing helpers. All of this runs eagerly, so creating an instance synchronously loads every
 * listed asset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data holder. Callers read its public dictionaries directly by string key. A key that was
/// never added makes the indexer throw KeyNotFoundException.
/// </summary>
public class AppTextureData {

	/// <summary>
	/// A single rectangle spanning 0 to 1 on both axes. This is a different scale from the
	/// pixel-sized rectangles in popRcUvs.
	/// </summary>
	public Rect[] onePanelRcUvs;


	public Dictionary<string, string> backgroundPath;
	public Dictionary<string, Texture2D> backgroundTexture;
	/// <summary>
	/// Maps a short texture name to a Resources-relative path with no file extension, as
	/// Resources.Load expects.
	/// </summary>
	public Dictionary<string, string> scrollPath;
	/// <summary>
	/// Filled from scrollPath under identical keys. An entry is null when Resources.Load finds no
	/// asset at that path.
	/// </summary>
	public Dictionary<string, Texture2D> scrollTexture;
	/// <summary>
	/// Holds more keys than popRcUvs. window_003_0, window_003_1 and window_043 have textures but
	/// no slicing rectangles.
	/// </summary>
	public Dictionary<string, string> popPath;
	public Dictionary<string, Texture2D> popTexture;
	/// <summary>
	/// Slicing rectangles per pop texture key, in the same pixel units passed to the helpers.
	/// Nine-slice entries have 9 rects and parts_148_1 has 3.
	/// </summary>
	public Dictionary<string, Rect[]> popRcUvs;

	public AppTextureData() {

		backgroundPath = new Dictionary<string, string>();

		// Dictionary.Add throws ArgumentException on a duplicate key. Each new entry here needs a
		// unique name.
		scrollPath = new Dictionary<string, string>();
		scrollPath.Add( "parts_000_0", "Image/GUI/Parts/parts_000_0" );
		scrollPath.Add( "parts_000_1", "Image/GUI/Parts/parts_000_1" );
		scrollPath.Add( "parts_000_2", "Image/GUI/Parts/parts_000_2" );
		scrollPath.Add( "parts_000_4", "Image/GUI/Parts/parts_000_4" );
		scrollPath.Add( "parts_000_5", "Image/GUI/Parts/parts_000_5" );
		scrollPath.Add( "parts_000_6", "Image/GUI/Parts/parts_000_6" );
		scrollPath.Add( "parts_000_7", "Image/GUI/Parts/parts_000_7" );
		scrollPath.Add( "parts_000_8", "Image/GUI/Parts/parts_000_8" );
		scrollPath.Add( "parts_009_0", "Image/GUI/Parts/parts_009_0" );
		scrollPath.Add( "parts_010_0", "Image/GUI/Parts/parts_010_0" );
		scrollPath.Add( "parts_014", "Image/GUI/Parts/parts_014" );
		scrollPath.Add( "parts_033", "Image/GUI/Parts/parts_033" );
		scrollPath.Add( "parts_035", "Image/GUI/Parts/parts_035" );
		scrollPath.Add( "parts_039", "Image/GUI/Parts/parts_039" );
		scrollPath.Add( "parts_043", "Image/GUI/Parts/parts_043" );
		scrollPath.Add( "parts_047", "Image/GUI/Parts/parts_047" );
		scrollPath.Add( "parts_048", "Image/GUI/Parts/parts_048" );
		scrollPath.Add( "parts_050", "Image/GUI/Parts/parts_050" );
		scrollPath.Add( "parts_052", "Image/GUI/Parts/parts_052" );
		scrollPath.Add( "parts_056", "Image/GUI/Parts/parts_056" );
		scrollPath.Add( "parts_058", "Image/GUI/Parts/parts_058" );
		scrollPath.Add( "parts_060", "Image/GUI/Parts/parts_060" );
		scrollPath.Add( "parts_064", "Image/GUI/Parts/parts_064" );
		scrollPath.Add( "parts_066", "Image/GUI/Parts/parts_066" );
		scrollPath.Add( "parts_090", "Image/GUI/Parts/parts_090" );
		scrollPath.Add( "parts_100", "Image/GUI/Parts/parts_100" );
		scrollPath.Add( "gacha_null", "Image/GUI/Window/gacha_null" );
		scrollPath.Add( "window_038", "Image/GUI/Window/window_038" );
		scrollPath.Add( "window_037", "Image/GUI/Window/window_037" );
		scrollPath.Add( "black_margin", "Image/black_margin" );
		scrollPath.Add( "white", "Image/white" );
		scrollPath.Add( "parts_bighit_pink", "Image/GUI/Parts/parts_bighit_pink" );
		scrollPath.Add( "null", "Image/null" );



		// Each entry indexes scrollPath by the same key, so a key added here but missing above
		// throws KeyNotFoundException during construction.
		scrollTexture = new Dictionary<string, Texture2D>();
		// Resources.Load returns an Object. The explicit cast leaves null as null but throws
		// InvalidCastException if the asset at the path is not a Texture2D.
		scrollTexture.Add( "parts_000_0", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_0"] ) );
		scrollTexture.Add( "parts_000_1", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_1"] ) );
		scrollTexture.Add( "parts_000_2", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_2"] ) );
		scrollTexture.Add( "parts_000_4", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_4"] ) );
		scrollTexture.Add( "parts_000_5", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_5"] ) );
		scrollTexture.Add( "parts_000_6", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_6"] ) );
		scrollTexture.Add( "parts_000_7", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_7"] ) );
		scrollTexture.Add( "parts_000_8", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_000_8"] ) );
		scrollTexture.Add( "parts_009_0", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_009_0"] ) );
		scrollTexture.Add( "parts_010_0", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_010_0"] ) );
		scrollTexture.Add( "parts_014", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_014"] ) );
		scrollTexture.Add( "parts_033", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_033"] ) );
		scrollTexture.Add( "parts_035", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_035"] ) );
		scrollTexture.Add( "parts_039", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_039"] ) );
		scrollTexture.Add( "parts_043", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_043"] ) );
		scrollTexture.Add( "parts_047", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_047"] ) );
		scrollTexture.Add( "parts_048", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_048"] ) );
		scrollTexture.Add( "parts_050", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_050"] ) );
		scrollTexture.Add( "parts_052", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_052"] ) );
		scrollTexture.Add( "parts_056", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_056"] ) );
		scrollTexture.Add( "parts_058", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_058"] ) );
		scrollTexture.Add( "parts_060", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_060"] ) );
		scrollTexture.Add( "parts_064", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_064"] ) );
		scrollTexture.Add( "parts_066", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_066"] ) );
		scrollTexture.Add( "parts_090", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_090"] ) );
		scrollTexture.Add( "parts_100", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_100"] ) );
		scrollTexture.Add( "gacha_null", (Texture2D)UnityEngine.Resources.Load( scrollPath["gacha_null"] ) );
		scrollTexture.Add( "window_038", (Texture2D)UnityEngine.Resources.Load( scrollPath["window_038"] ) );
		scrollTexture.Add( "window_037", (Texture2D)UnityEngine.Resources.Load( scrollPath["window_037"] ) );
		scrollTexture.Add( "black_margin", (Texture2D)UnityEngine.Resources.Load( scrollPath["black_margin"] ) );
		scrollTexture.Add( "white", (Texture2D)UnityEngine.Resources.Load( scrollPath["white"] ) );
		scrollTexture.Add( "parts_bighit_pink", (Texture2D)UnityEngine.Resources.Load( scrollPath["parts_bighit_pink"] ) );
		scrollTexture.Add( "null", (Texture2D)UnityEngine.Resources.Load( scrollPath["null"] ) );

		// Window frame textures that are later sliced. Most keys here also get an entry in
		// popRcUvs inside setRcUvs.
		popPath = new Dictionary<string, string>();
		popPath.Add( "window_000", "Image/GUI/Window/window_000" );
		popPath.Add( "window_002_0", "Image/GUI/Window/window_002_0" );
		popPath.Add( "window_002_1", "Image/GUI/Window/window_002_1" );
		popPath.Add( "window_002_4", "Image/GUI/Window/window_002_4" );
		popPath.Add( "window_003_0", "Image/GUI/Window/window_003_0" );
		popPath.Add( "window_003_1", "Image/GUI/Window/window_003_1" );
		popPath.Add( "window_008", "Image/GUI/Window/window_008" );
		popPath.Add( "window_009", "Image/GUI/Window/window_009" );
		popPath.Add( "window_016", "Image/GUI/Window/window_016" );
		popPath.Add( "window_023", "Image/GUI/Window/window_023" );
		popPath.Add( "window_023_1", "Image/GUI/Window/window_023_1" );
		popPath.Add( "window_029", "Image/GUI/Window/window_029" );
		popPath.Add( "window_032", "Image/GUI/Window/window_032" );
		popPath.Add( "window_043", "Image/GUI/Window/window_043" );
		popPath.Add( "parts_148_1", "Image/GUI/Parts/parts_148_1" );
		popPath.Add( "wnd_quest_001", "Image/GUI/Window/wnd_quest_001" );
		popPath.Add( "wnd_quest_002", "Image/GUI/Window/wnd_quest_002" );
		popPath.Add( "wnd_quest_003", "Image/GUI/Window/wnd_quest_003" );
		popPath.Add( "wnd_quest_004", "Image/GUI/Window/wnd_quest_004" );
		
		// Same pattern as scrollTexture: the path is looked up by key, loaded, and cast to
		// Texture2D.
		popTexture = new Dictionary<string, Texture2D>();
		popTexture.Add( "window_000", (Texture2D)UnityEngine.Resources.Load( popPath["window_000"] ) );
		popTexture.Add( "window_002_0", (Texture2D)UnityEngine.Resources.Load( popPath["window_002_0"] ) );
		popTexture.Add( "window_002_1", (Texture2D)UnityEngine.Resources.Load( popPath["window_002_1"] ) );
		popTexture.Add( "window_002_4", (Texture2D)UnityEngine.Resources.Load( popPath["window_002_4"] ) );
		popTexture.Add( "window_003_0", (Texture2D)UnityEngine.Resources.Load( popPath["window_003_0"] ) );
		popTexture.Add( "window_003_1", (Texture2D)UnityEngine.Resources.Load( popPath["window_003_1"] ) );
		popTexture.Add( "window_008", (Texture2D)UnityEngine.Resources.Load( popPath["window_008"] ) );
		popTexture.Add( "window_009", (Texture2D)UnityEngine.Resources.Load( popPath["window_009"] ) );
		popTexture.Add( "window_016", (Texture2D)UnityEngine.Resources.Load( popPath["window_016"] ) );
		popTexture.Add( "window_023", (Texture2D)UnityEngine.Resources.Load( popPath["window_023"] ) );
		popTexture.Add( "window_023_1", (Texture2D)UnityEngine.Resources.Load( popPath["window_023_1"] ) );
		popTexture.Add( "window_029", (Texture2D)UnityEngine.Resources.Load( popPath["window_029"] ) );
		popTexture.Add( "window_032", (Texture2D)UnityEngine.Resources.Load( popPath["window_032"] ) );
		popTexture.Add( "window_043", (Texture2D)UnityEngine.Resources.Load( popPath["window_043"] ) );
		popTexture.Add( "parts_148_1", (Texture2D)UnityEngine.Resources.Load( popPath["parts_148_1"] ) );
		popTexture.Add( "wnd_quest_001", (Texture2D)UnityEngine.Resources.Load( popPath["wnd_quest_001"] ) );
		popTexture.Add( "wnd_quest_002", (Texture2D)UnityEngine.Resources.Load( popPath["wnd_quest_002"] ) );
		popTexture.Add( "wnd_quest_003", (Texture2D)UnityEngine.Resources.Load( popPath["wnd_quest_003"] ) );
		popTexture.Add( "wnd_quest_004", (Texture2D)UnityEngine.Resources.Load( popPath["wnd_quest_004"] ) );


		// Runs last, but the rectangles it builds depend only on constants, not on the loaded
		// textures.
		setRcUvs();
	}

	/// <summary>
	/// Rebuilds onePanelRcUvs and popRcUvs from scratch. Calling it again replaces both, with
	/// popRcUvs becoming a new dictionary.
	/// </summary>
	void  setRcUvs() {

		onePanelRcUvs = new[] {
			
			new Rect(
				0.0f,
				0.0f,
				1.0f,
				1.0f
			),
		};



		// The local s is reassigned for each window. Each helper call returns a new array, so no
		// two keys share one.
		popRcUvs = new Dictionary<string, Rect[]>();
		Rect[] s;


		// Worked example: the texture is 220+10+80 = 310 wide and 40+4+126 = 170 tall. Index 1
		// becomes (230, 0, 80, 40), index 3 becomes (230, 44, 80, 126), and the center, index 8,
		// becomes (220, 40, 10, 4).
		s = setPopWindowRectUVs( 
			9,
		    220.0f, 10.0f, 80.0f, 
		    40.0f, 4.0f, 126.0f
		);
		popRcUvs.Add( "window_000", s );


		s = setPopWindowRectUVs( 
			9,
			40.0f, 40.0f, 40.0f, 
			40.0f, 40.0f, 40.0f
		);
		popRcUvs.Add( "window_002_0", s );

		s = setPopWindowRectUVs( 
			9,
			40.0f, 40.0f, 40.0f, 
			40.0f, 40.0f, 40.0f
			);
		popRcUvs.Add( "window_002_1", s );

		s = setPopWindowRectUVs( 
			9,
			40.0f, 40.0f, 40.0f, 
			40.0f, 40.0f, 40.0f
			);
		popRcUvs.Add( "window_002_4", s );
		

		s = setPopWindowRectUVs( 
			9,
			50.0f, 20.0f, 50.0f, 
			50.0f, 20.0f, 50.0f
			);
		popRcUvs.Add( "window_008", s );


		s = setPopWindowRectUVs( 
			9,
			40.0f, 40.0f, 40.0f, 
			40.0f, 40.0f, 40.0f
			);
		popRcUvs.Add( "window_009", s );


		s = setPopWindowRectUVs( 
			9,
			50.0f, 20.0f, 50.0f, 
			50.0f, 20.0f, 50.0f
			);
		popRcUvs.Add( "window_016", s );
		
		// Here the row heights differ from the column widths. The strip at y = 0 is 110 tall and
		// the far strip is 70, giving a total height of 200.
		s = setPopWindowRectUVs( 
			9,
			50.0f, 20.0f, 50.0f, 
			110.0f, 20.0f, 70.0f
			);
		popRcUvs.Add( "window_023", s );

		s = setPopWindowRectUVs( 
			9,
			50.0f, 20.0f, 50.0f, 
			110.0f, 20.0f, 70.0f
			);
		popRcUvs.Add( "window_023_1", s );

		s = setPopWindowRectUVs( 
			9,
			50.0f, 20.0f, 50.0f, 
			50.0f, 20.0f, 50.0f
			);
		popRcUvs.Add( "window_029", s );

		s = setPopWindowRectUVs( 
			9,
			70.0f, 30.0f, 40.0f, 
			70.0f, 40.0f, 40.0f
			);
		popRcUvs.Add( "window_032", s );
		
		// Three-slice horizontal strip. The leading 3 is passed but not read by the helper.
		// Result: (0,0,12,22), (115,0,12,22), (12,0,103,22), for a total width of 127.
		s = setPopWindowRectUVsW( 
			3,
			12.0f, 103.0f, 12.0f, 
			22.0f
			);
		popRcUvs.Add( "parts_148_1", s );

		// The four wnd_quest keys get equal but separately allocated arrays. Changing one entry
		// does not affect the others.
		s = setPopWindowRectUVs( 
			9,
			25.0f, 10.0f, 25.0f, 
			110.0f, 10.0f, 100.0f
			);
		popRcUvs.Add( "wnd_quest_001", s );

		s = setPopWindowRectUVs( 
			9,
			25.0f, 10.0f, 25.0f, 
			110.0f, 10.0f, 100.0f
			);
		popRcUvs.Add( "wnd_quest_002", s );

		s = setPopWindowRectUVs( 
			9,
			25.0f, 10.0f, 25.0f, 
			110.0f, 10.0f, 100.0f
			);
		popRcUvs.Add( "wnd_quest_003", s );

		s = setPopWindowRectUVs( 
			9,
			25.0f, 10.0f, 25.0f, 
			110.0f, 10.0f, 100.0f
			);
		popRcUvs.Add( "wnd_quest_004", s );

	}

	/// <summary>
	/// w0, w1 and w2 are column widths and h0, h1 and h2 are row heights, with x and y starting at
	/// 0. The order is: four corners, then the y = 0 middle strip, the two side strips, the far
	/// middle strip, and finally the center at index 8.
	/// </summary>
	public Rect[] setPopWindowRectUVs(
		int num,
		float w0,
		float w1,
		float w2,
		float h0,
		float h1,
		float h2
		) {


		// This array of 9 default Rects, all fields zero, is what gets returned when num is
		// anything other than 9.
		Rect[] r = new Rect[9];

		if( num == 9)
		{
			
			// Each x is a running sum of earlier widths (0, w0, w0+w1) and each y is a running sum
			// of earlier heights (0, h0, h0+h1), so adjacent pieces meet without gaps or overlap.
			r = new[] {

			new Rect(
				0.0f,
				0.0f,
				w0,
				h0
			),
			new Rect(
				w0+w1,
				0.0f,
				w2,
				h0
			),
			
			new Rect(
				0.0f,
				h0+h1,
				w0,
				h2
			),
			new Rect(
				w0+w1,
				h0+h1,
				w2,
				h2
			),
			new Rect(
				w0,
				0.0f,
				w1,
				h0
			),
			new Rect(
				0.0f,
				h0,
				w0,
				h1
			),
			new Rect(
				w0+w1,
				h0,
				w2,
				h1
			),
			new Rect(
				w0,
				h0+h1,
				w1,
				h2
			),
			new Rect(
				w0,
				h0,
				w1,
				h1
			)
			};
		}
		return r;
	}

	/// <summary>
	/// Horizontal-only variant. All three pieces share y = 0 and height h0, and num is not used in
	/// the computation.
	/// </summary>
	public Rect[] setPopWindowRectUVsW(
		int num,
		float w0,
		float w1,
		float w2,
		float h0
		) {
		
		
		Rect[] r = new Rect[3];
		
		// Order is left cap, right cap, then middle. This differs from a naive left-to-right
		// order, so callers must index accordingly.
		r = new[] {
			
			new Rect(
				0.0f,
				0.0f,
				w0,
				h0
				),
			new Rect(
				w0+w1,
				0.0f,
				w2,
				h0
				),
			new Rect(
				w0,
				0.0f,
				w1,
				h0
				)
		};
		return r;
	}
}
