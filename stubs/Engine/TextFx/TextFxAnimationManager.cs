// Stand-in for the TextFx text-animation plug-in: keeps a label's vertices and plays one fade-in on them.
using System;
using UnityEngine;

namespace TextFx
{
	public interface TextFxAnimationInterface
	{
		string AssetNameSuffix { get; }
		float MovementScale { get; }
		int LayerOverride { get; }
		TextFxAnimationManager AnimationManager { get; }
		GameObject GameObject { get; }
		string Text { get; }
		void UpdateTextFxMesh(Vector3[] verts, Color[] cols);
	}

	public class TextFxAnimationManager
	{
		public interface GuiTextDataHandler
		{
			int NumVerts { get; }
			Vector3 GetVertPosition(int index);
			Color GetVertColour(int index);
		}

		public const float FadeDuration = 1f;

		Vector3[] mVerts = new Vector3[0];
		Color[] mCols = new Color[0];
		float mDelay, mTime;
		TextFxAnimationInterface mOwner;

		public TextFxAnimationManager(int[] order) { ResetAnimation(); }

		public bool Playing { get; private set; }
		public Vector3[] MeshVerts { get; private set; }
		public Color[] MeshColours { get; private set; }

		public void SetParentObjectReferences(GameObject go, Transform t, TextFxAnimationInterface owner) { mOwner = owner; }
		public void OnStart() { }

		public void UpdateText(string text, GuiTextDataHandler handler, bool forceAllVerts)
		{
			mVerts = new Vector3[handler.NumVerts];
			mCols = new Color[mVerts.Length];
			for (int i = 0; i < mVerts.Length; i++)
			{
				mVerts[i] = handler.GetVertPosition(i);
				mCols[i] = handler.GetVertColour(i);
			}
			SetFrame(Playing ? Progress() : 1f);
			if (!Playing) mOwner.UpdateTextFxMesh(MeshVerts, MeshColours);
		}

		/// <summary>
		/// The index is ignored: only a linear alpha fade over FadeDuration plays, starting after
		/// the delay, so delay 0.5 gives alpha 0.25 at 0.75 s after this call; TextFx instead plays
		/// the animation the index selects.
		/// </summary>
		public void PlayAnimation(float delay, int index)
		{
			mDelay = delay;
			mTime = 0f;
			Playing = true;
		}

		public bool UpdateAnimation()
		{
			if (!Playing) return false;
			mTime += Time.deltaTime;
			float alpha = Progress();
			SetFrame(alpha);
			if (alpha >= 1f) Playing = false;
			return Playing;
		}

		public void ResetAnimation()
		{
			Playing = false;
			SetFrame(1f);
		}

		float Progress() { return Math.Clamp((mTime - mDelay) / FadeDuration, 0f, 1f); }

		void SetFrame(float alpha)
		{
			MeshVerts = (Vector3[])mVerts.Clone();
			MeshColours = new Color[mCols.Length];
			for (int i = 0; i < mCols.Length; i++)
			{
				Color c = mCols[i];
				c.a *= alpha;
				MeshColours[i] = c;
			}
		}
	}
}
