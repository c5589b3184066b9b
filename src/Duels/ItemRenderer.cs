/*
 * Renders items into icon textures one at a time, using an off-screen camera and light. Requests
 * are queued and drained by a single coroutine, and _working stops a second coroutine from
 * starting. For each request, a subclass clears the stage and places the item, and the camera
 * renders into a temporary RenderTexture. The pixels are then copied into a Texture2D, shown on
 * the RawImage and offered to the cache, and the callback runs last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
	public abstract class ItemRenderer<T> : Singleton<T> where T: MonoBehaviour
	{
		/// <summary>
		/// One queued job: the target image (it may be null), the item, the texture size, the depth
		/// bits and an optional completion callback.
		/// </summary>
		protected struct IconRequest
		{
			public RawImage image;
			public object item;
			public int width;
			public int height;
			public int depthBuffer;
			public Action onRendered;
		}

		[SerializeField]
		protected int defaultImageWidth = 256;
		[SerializeField]
		protected int defaultImageHeight = 256;
		[SerializeField]
		protected int defaultDepthBuffer = 16;

		[SerializeField]
		protected Camera _camera;
		[SerializeField]
		protected Light light;

		private Queue<IconRequest> _requests = new Queue<IconRequest>();

		public Camera camera
		{
			get { return this._camera; }
		}

		/// <summary>
		/// Camera and light stay off except while a request is being rendered.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			camera.enabled = false;
			light.enabled = false;
		}

		private bool _working;

		/// <summary>
		/// The shorter overloads fill in the defaults. MakeTexture(image, item) renders at 256 by
		/// 256 with a 16-bit depth buffer unless those values are changed in the inspector.
		/// </summary>
		protected void MakeTexture(RawImage image, object item)
		{
			MakeTexture(image, item, null);
		}

		protected void MakeTexture(RawImage image, object item, Action onRendered)
		{
			MakeTexture(image, item, defaultImageWidth, defaultImageHeight, defaultDepthBuffer, onRendered);
		}

		protected void MakeTexture(RawImage image, object item, int width, int height, Action onRendered)
		{
			MakeTexture(image, item, width, height, defaultDepthBuffer, onRendered);
		}

		protected virtual void MakeTexture(RawImage image, object item, int width, int height, int depthBuffer, Action onRendered)
		{
			this._requests.Enqueue(new IconRequest
				{
					image = image,
					item = item,
					width = width,
					height = height,
					depthBuffer = depthBuffer,
					onRendered = onRendered
				});
			// StartCoroutine runs the coroutine up to its first yield, which sets _working. Later
			// calls in the same frame therefore only enqueue.
			if (!this._working)
			{
				StartCoroutine(C_MakeTexture());
			}
		}

		private IEnumerator C_MakeTexture()
		{
			while (this._requests.Count > 0)
			{
				this._working = true;
				Clear();
				var request = this._requests.Dequeue();
				var rt = CreateRenderTexture(request);

				if (request.item == null)
				{
					// A null item skips only this request; its temporary texture goes back at once.
					ReleaseTexture(rt);
					continue;
				}

				var existed = GetFromCache(request.item, request.width, request.height);
				if (existed != null)
				{
					if (request.image != null)
					{
						SetTexture(request.image, existed, request.onRendered);
					}
				}

				camera.enabled = true;
				// Waits frame by frame until the subclass reports the stage as cleared. The base
				// isCleaned is always true.
				while (!this.isCleaned)
				{
					yield return 0;
				}
				PlaceItem(request.item);
				yield return 0;
				this.camera.targetTexture = rt;
				// ReadPixels in SetImageTexture reads from the active RenderTexture, so rt must be
				// active before that call. It is cleared again afterwards.
				RenderTexture.active = rt;
				this.light.enabled = true;
				this.camera.Render();
				Texture2D cameraImage;
				SetImageTexture(request, rt, out cameraImage);
				CacheTexture(request.item, request.width, request.height, cameraImage);
				RenderTexture.active = null;
				camera.targetTexture = null;
				ReleaseTexture(rt);
				this.light.enabled = false;
				this.camera.enabled = false;
				// Runs once for each rendered request, after the texture is released.
				// SetImageTexture passes no callback to SetTexture, so the callback does not run
				// there.
				CommonUtils.SafeInvoke(request.onRendered);
			}
			this._working = false;
			camera.enabled = false;
			this.light.enabled = false;
		}

		/// <summary>
		/// Does nothing here. Subclasses can store the texture and return it from GetFromCache.
		/// </summary>
		protected virtual void CacheTexture(object item, int width, int height, Texture2D renderedTexture)
		{

		}

		protected virtual void SetImageTexture(IconRequest request, RenderTexture rt, out Texture2D cameraImage)
		{
			cameraImage = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
			cameraImage.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
			cameraImage.wrapMode = TextureWrapMode.Clamp;
			cameraImage.Apply(false);
			if (request.image)
			{
				SetTexture(request.image, cameraImage, null);
			}
		}

		protected virtual RenderTexture CreateRenderTexture(IconRequest request)
		{
			return RenderTexture.GetTemporary(request.width, request.height, request.depthBuffer);
		}

		protected virtual void ReleaseTexture(RenderTexture rt)
		{
			RenderTexture.ReleaseTemporary(rt);
		}

		protected abstract void PlaceItem(object item);
		protected abstract void Clear();

		protected virtual Texture2D GetFromCache(object item, int width, int height)
		{
			return null;
		}

		/// <summary>
		/// Assigns and rebuilds only when the texture differs from the current one. For the same
		/// texture it returns false and skips onRendered.
		/// </summary>
		protected bool SetTexture(RawImage image, Texture2D texture, Action onRendered)
		{
			if (image.texture == null || !image.texture.Equals(texture))
			{
				image.texture = texture;
				image.SetAllDirty();
				image.enabled = true;
				image.SetVerticesDirty();
				image.Rebuild(CanvasUpdate.PreRender);

				CommonUtils.SafeInvoke(onRendered);
				return true;
			}
			return false;
		}

		public virtual bool isCleaned
		{
			get { return true; }
		}
	}
}
