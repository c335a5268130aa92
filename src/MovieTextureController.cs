/*
 * Starts the movie texture attached to this object's NGUI texture and sets it to loop.
 */
using UnityEngine;

public class MovieTextureController : MonoBehaviour
{
	private UITexture myTexture;

	private MovieTexture movie;

	protected void Start()
	{
		this.myTexture = base.GetComponent<UITexture>();
		this.movie = (this.myTexture.mainTexture as MovieTexture);
		this.movie.Play();
		this.movie.loop = true;
	}
}
