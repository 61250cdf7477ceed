/*
 * An NGUI label that sends its mesh through a TextFx animation manager. OnFill rebuilds the base
 * label mesh only when the text or the NGUIText generation settings change. It keeps copies of
 * that mesh's vertices, UVs and colours and hands them to the manager. On other fills it emits the
 * manager's animated mesh during play, or else the last forced state, or else the kept copy.
 * OnUpdate advances the animation and calls MarkAsChanged so NGUI calls OnFill again. OnEnable
 * creates the manager, which OnStart, OnUpdate and OnFill then use.
 */
using System;
using UnityEngine;

namespace TextFx
{
	[AddComponentMenu("NGUI/UI/NGUI Label TextFx")]
	public class TextFxNGUI : UILabel, TextFxAnimationInterface
	{
		public string AssetNameSuffix { get { return "_NGUI"; } }
		public float MovementScale { get { return 26f; } }
		public int LayerOverride { get { return 5; } }

		public TextFxAnimationManager AnimationManager { get { return m_animation_manager; } }
		/// <summary>
		/// Reads gameObject on first access and keeps it in a serialized field for later calls.
		/// </summary>
		public GameObject GameObject
		{
			get
			{
				if(m_gameobject_reference == null)
				{
					m_gameobject_reference = gameObject;
				}
				return m_gameobject_reference;
			}
		}
		/// <summary>
		/// Returns the text last used to build the mesh in OnFill, not the label's live text, so it
		/// lags until the next rebuild.
		/// </summary>
		public string Text
		{
			get
			{
				return m_cachedText;
			}
		}

		[SerializeField] private TextFxAnimationManager m_animation_manager = null;

		[SerializeField] private GameObject m_gameobject_reference = null;

		[SerializeField] private string m_cachedText = String.Empty;
		[SerializeField] private TextFxNGUI.NGUITextGenerationSettings m_cachedTextSettings = new TextFxNGUI.NGUITextGenerationSettings ();
		/// <summary>
		/// Copies of the base mesh from the last rebuild; the UVs here are the only UVs emitted on
		/// fills that don't rebuild.
		/// </summary>
		[SerializeField] private Vector3[] m_cachedVerts = null;
		[SerializeField] private Vector2[] m_cachedUVs = null;
		[SerializeField] private Color32[] m_cachedCols = null;

		/// <summary>
		/// The mesh most recently pushed in or taken from the animation; OnFill emits it when no
		/// rebuild is needed.
		/// </summary>
		[SerializeField] private Vector3[] m_forced_state_verts = null;
		[SerializeField] private Color32[] m_forced_state_cols = null;

		/// <summary>
		/// Gives read-only access by index to a vertex position array and a colour array, using the
		/// same index into both; NumVerts counts positions only.
		/// </summary>
		public class NGUITextDataHandler : TextFxAnimationManager.GuiTextDataHandler
		{
			private Vector3[] m_posData;
			private Color32[] m_colData;

			public NGUITextDataHandler(Vector3[] posData, Color32[] colData)
			{
				m_posData = posData;
				m_colData = colData;	
			}
			public int NumVerts
			{
				get
				{
					return m_posData.Length;
				}
			}
			public Vector3 GetVertPosition(int index)
			{
				return m_posData[index];
			}
			public Color GetVertColour(int index)
			{
				// The implicit Color32 to Color conversion scales each byte to 0–1, so 255 becomes
				// 1.0.
				return m_colData[index];
			}
		}

		/// <summary>
		/// Holds the NGUIText state that affects the generated mesh, so OnFill can tell when a
		/// rebuild is needed.
		/// </summary>
		public struct NGUITextGenerationSettings
		{
			public int m_fontSize;
			public FontStyle m_fontStyle;
			public int m_width;
			public int m_height;
			public bool m_gradient;
			public Color m_gradientTop;
			public Color m_gradientBottom;
			public bool m_encoding;
			public bool m_premultiply;
			public NGUIText.SymbolStyle m_symbolStyle;
			public int m_maxLines;
			public float m_spacingX;
			public float m_spacingY;
			public float m_fontScale;
			public UIFont m_bitmapFont;
			public Font m_dynamicFont;
			public float m_pixelDensity;
			public int m_rectWidth;
			public int m_rectHeight;
			public NGUIText.Alignment m_alignment;

			/// <summary>
			/// Compares every channel by exact float equality, with no tolerance.
			/// </summary>
			private bool CompareColors(Color thisColor, Color thatColor)
			{
				return 	thisColor.r == thatColor.r 	&&
						thisColor.g == thatColor.g	&&
						thisColor.b == thatColor.b	&&
						thisColor.a == thatColor.a;
			}

			/// <summary>
			/// m_width and m_height are never set by GetLatestSettings, so both sides keep 0 and
			/// they always match.
			/// </summary>
			public bool Equals (NGUITextGenerationSettings other)
			{
				return m_fontSize == other.m_fontSize && 
					   m_fontStyle == other.m_fontStyle && 
					   m_width == other.m_width &&
					   m_height == other.m_height &&
					   m_gradient == other.m_gradient &&
					   CompareColors (m_gradientTop, other.m_gradientTop) &&
					   CompareColors (m_gradientBottom, other.m_gradientBottom) &&
					   m_encoding == other.m_encoding &&
					   m_premultiply == other.m_premultiply &&
					   m_symbolStyle == other.m_symbolStyle && 
					   m_maxLines == other.m_maxLines &&
					   m_spacingX == other.m_spacingX &&
					   m_spacingY == other.m_spacingY &&
					   m_fontScale == other.m_fontScale &&
					   m_bitmapFont == other.m_bitmapFont && 
					   m_dynamicFont == other.m_dynamicFont &&
					   m_pixelDensity == other.m_pixelDensity && 
					   m_rectWidth == other.m_rectWidth && 
					   m_rectHeight == other.m_rectHeight &&
					   m_alignment == other.m_alignment;
			}
		};

		protected override void OnEnable()
		{
			base.OnEnable();

			if(m_animation_manager == null)
			{
				m_animation_manager = new TextFxAnimationManager(new int[]{2, 1, 0, 3}); // Order of precedence - animate first to last.
			}

			// Runs on every enable, so the manager's references follow this object even after it
			// is deserialized.
			m_animation_manager.SetParentObjectReferences(gameObject, transform, this);
		}

		protected override void OnStart()
		{
			base.OnStart();

			// In edit mode the animation is never started.
			if(!Application.isPlaying) return;

			m_animation_manager.OnStart();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if(!Application.isPlaying || !m_animation_manager.Playing) return;

			// When UpdateAnimation returns false, the manager's current mesh is stored as the
			// forced state. MarkAsChanged runs on every playing frame.
			if(!m_animation_manager.UpdateAnimation())
			{
				SetForcedStateVerts(m_animation_manager.MeshVerts, m_animation_manager.MeshColours);
			}
			MarkAsChanged();
		}
			
		public void UpdateTextFxMesh(Vector3[] verts, Color[] cols)
		{
			SetForcedStateVerts(verts, cols);
			MarkAsChanged();
		}

		/// <summary>
		/// The new text differs from m_cachedText, so the next OnFill rebuilds and passes the new
		/// text to the manager.
		/// </summary>
		public void SetText(string new_text)
		{
			text = new_text;
			AnimationManager.ResetAnimation();
			UpdateTextFxMesh(AnimationManager.MeshVerts, AnimationManager.MeshColours);
		}

		/// <summary>
		/// Reuses the arrays and reallocates only when a length changes. Each Color is converted to
		/// Color32 as it is copied.
		/// </summary>
		private void SetForcedStateVerts(Vector3[] verts, Color[] cols)
		{
			if(m_forced_state_verts == null || m_forced_state_verts.Length != verts.Length)
			{
				m_forced_state_verts = new Vector3[verts.Length];
			}
			verts.CopyTo(m_forced_state_verts, 0);

			if(m_forced_state_cols == null || m_forced_state_cols.Length != cols.Length)
			{
				m_forced_state_cols = new Color32[cols.Length];
			}

			for(int cnt=0; cnt<cols.Length; cnt++)
			{
				m_forced_state_cols[cnt] = cols[cnt];
			}
		}

		public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
		{
			// UpdateNGUIText fills the static NGUIText fields that GetLatestSettings reads, so it
			// has to run first.
			UpdateNGUIText();
			TextFxNGUI.NGUITextGenerationSettings settings = GetLatestSettings ();

			if(!m_cachedTextSettings.Equals(settings) || m_cachedText != text)
			{
				base.OnFill (verts, uvs, cols);

				// Copies are bounded by BetterList.size, not by buffer capacity.
				m_cachedVerts = new Vector3[verts.size];
				for(int cnt=0; cnt<verts.size; cnt++)
				{
					m_cachedVerts[cnt] = verts[cnt];
				}
				m_cachedUVs = new Vector2[uvs.size];
				for(int cnt=0; cnt<uvs.size; cnt++)
				{
					m_cachedUVs[cnt] = uvs[cnt];
				}
				m_cachedCols = new Color32[cols.size];
				for(int cnt=0; cnt<cols.size; cnt++)
				{
					m_cachedCols[cnt] = cols[cnt];
				}

				m_cachedTextSettings = settings;
				m_cachedText = text;

				// Passes the new text and the copied vertex data to the manager.
				m_animation_manager.UpdateText(text, new TextFxNGUI.NGUITextDataHandler (m_cachedVerts, m_cachedCols), false);
			}
			else
			{
				Vector3[] verts_to_use = m_forced_state_verts;
				Color32[] cols_to_use = m_forced_state_cols;
				// During play, the animated mesh is emitted and kept as the forced state, so the
				// last frame stays shown after playback stops.
				if(Application.isPlaying && m_animation_manager.Playing && m_animation_manager.MeshVerts != null)
				{
					verts_to_use = m_animation_manager.MeshVerts;
					cols_to_use = new Color32[m_animation_manager.MeshColours.Length];
					for(int cnt=0; cnt<cols_to_use.Length; cnt++)
					{
						cols_to_use[cnt] = m_animation_manager.MeshColours[cnt];
					}
					m_forced_state_verts = verts_to_use;
					m_forced_state_cols = cols_to_use;
				}
				else if(verts_to_use == null)
				{
					verts_to_use = m_cachedVerts;
					cols_to_use = m_cachedCols;
				}

				// UVs come from m_cachedUVs at the same index as each vertex, so the emitted
				// vertex count must not exceed the number of cached UVs.
				for(int cnt=0; cnt<verts_to_use.Length; cnt++)
				{
					verts.Add(verts_to_use[cnt]);
					cols.Add(cols_to_use[cnt]);
					uvs.Add(m_cachedUVs[cnt]);
				}

			}

		}

		/// <summary>
		/// Captures the current static NGUIText values after UpdateNGUIText; width and height are
		/// left at their default of 0.
		/// </summary>
		private TextFxNGUI.NGUITextGenerationSettings GetLatestSettings()
		{
			NGUITextGenerationSettings settings = new TextFxNGUI.NGUITextGenerationSettings ();
			settings.m_fontSize = NGUIText.fontSize;
			settings.m_fontStyle = NGUIText.fontStyle;
			settings.m_gradient = NGUIText.gradient;
			settings.m_gradientTop = NGUIText.gradientTop;
			settings.m_gradientBottom = NGUIText.gradientBottom;
			settings.m_encoding = NGUIText.encoding;
			settings.m_premultiply = NGUIText.premultiply;
			settings.m_symbolStyle = NGUIText.symbolStyle;
			settings.m_maxLines = NGUIText.maxLines;
			settings.m_spacingX = NGUIText.spacingX;
			settings.m_spacingY = NGUIText.spacingY;
			settings.m_fontScale = NGUIText.fontScale;
			settings.m_bitmapFont = NGUIText.bitmapFont;
			settings.m_dynamicFont = NGUIText.dynamicFont;
			settings.m_pixelDensity = NGUIText.pixelDensity;
			settings.m_rectWidth = NGUIText.rectWidth;
			settings.m_rectHeight = NGUIText.rectHeight;
			settings.m_alignment = NGUIText.alignment;
			return settings;
		}
	}
}
