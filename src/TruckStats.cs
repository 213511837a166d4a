/*
 * Holds one truck's data: its maker, dimensions, engine figures, price and two meshes, with no
 * behavior.
 */
using UnityEngine;

public class TruckStats : MonoBehaviour {
	public string manufacturer;
	public string name;

	public float rearAxlePosition;
	public float hoodLength;

	public int engineSpeed;
	public int enginePower;
	public int price;

	public Mesh mainMesh;
	public Mesh offroadMesh;
}
