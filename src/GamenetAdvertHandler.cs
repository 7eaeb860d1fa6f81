using UnityEngine;
using System;
using GamenetAPI;

/// <summary>
/// Asks the server for the next advert and raises OnAdvertLoaded with it; GetAdvert makes the object
/// that shows it.
/// </summary>
public class GamenetAdvertHandler {

	public event Action<Advert> OnAdvertLoaded;

	public void PreloadNow()
	{
		GamenetClientAPI.instance.HandleRequest<AdvertRequest, AdvertRequestResult>(new AdvertRequest(),
			delegate(AdvertRequest request, AdvertRequestResult result, RequestState state) {
			if (state.result == RequestState.Result.SUCCESS && OnAdvertLoaded != null) {
				OnAdvertLoaded(result.advert);
			}
		});
	}

	/// <summary>
	/// A flat card in the XZ plane showing the advert's title, with a collider for taps; the overlay
	/// turns it to face its camera.
	/// </summary>
	public GameObject GetAdvert(Advert advert)
	{
		GameObject o = new GameObject("Advert");
		o.layer = LayerMask.NameToLayer("Gamenet");
		tk2dTextMesh title = o.AddComponent<tk2dTextMesh>();
		title.text = advert.title;
		title.Commit();
		o.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.01f, 1f);
		return o;
	}
}
