/*
 * Switches the level to a snowy look at scene start when "SnowMode" is 1 in PlayerPrefs. It hides
 * the normal scenery, clouds and sounds, and turns on the snow versions. It also changes the
 * camera, light, dust colour and wheel physics. With any other value, nothing here changes.
 */
using UnityEngine;

public class SnowMode : MonoBehaviour {

	public GameObject mainMesh;
	public GameObject trees;


	public GameObject snowyMainMesh;
	public GameObject snowyGround;

	public GameObject snowTrees;
	public GameObject snowParticles;

	public GameObject ambientSounds;
	public GameObject snowSounds;

	public GameObject clouds;
	public GameObject clouds2;
	public GameObject clouds3;
	public MeshRenderer ground;

	public Camera mainCam;

	public Light light;

	public ParticleSystem[] dustParticles;

	public Color particleColor;


	public MeshCollider[] wheels;
	public PhysicMaterial snow;

	// Use this for initialization
	void Start () {

		if (PlayerPrefs.GetInt ("SnowMode") == 1) {

			mainMesh.SetActive(false);
			trees.SetActive(false);
			ambientSounds.SetActive(false);

			clouds.SetActive(false);
			clouds2.SetActive(false);
			clouds3.SetActive(false);
			snowSounds.SetActive(true);

			snowyMainMesh.SetActive(true);
			snowTrees.SetActive(true);
			snowyGround.SetActive(true);
			snowParticles.SetActive(true);

			ground.enabled = false;

			// The camera now fills the background with its solid background colour instead of the
			// skybox.
			mainCam.clearFlags = CameraClearFlags.SolidColor;

			light.color = Color.gray;

			foreach(ParticleSystem ps in dustParticles){

				// The dust particles take the set colour so they match the snow.
				ps.startColor = particleColor;

			}

			foreach(MeshCollider mc in wheels){


				// Every wheel collider gets the snow physics material, which changes how the
				// wheels grip.
				mc.material = snow;
			}
		}


	}

}
