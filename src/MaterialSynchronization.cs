using UnityEngine;
using UnityEngine.UI;


public class MaterialSynchronization : MonoBehaviour
{

	/// <summary>
	/// Gets the image.
	/// </summary>
	[SerializeField]
	private Image image;

	void Start()
	{
		this.image = GetComponent<Image>();
	}

	// Update is called once per frame
	void Update()
	{
	
		// Copies the image's current texture into its material every frame, so a material shared
		// by several images shows this image's texture while it draws.
		this.image.material.SetTexture("_MainTex", this.image.mainTexture);
	}
}
