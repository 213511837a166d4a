/*
 * Dents a vehicle mesh on collision and adds up a damage total. It can also handle a separately
 * hinged hood, darken vertex colours and emit particle bursts. Start delays setup: LateStart
 * caches the vertex arrays, the hood child and the colours, then enables deformation.
 * originalStuffs then snapshots the untouched vertices and colours so Reset can restore them.
 * OnCollisionEnter takes its impact strength from the other body's mass or from a fixed
 * multiplier. For each contact it pushes nearby vertices along the relative velocity, weaker with
 * distance, then writes the arrays back once. The hood is also tilted with iTween, and returnHood
 * swings it back.
 */
using UnityEngine;

public class ImpactMeshDeform : MonoBehaviour {
		public MeshFilter deformMesh;
		public float strength;
		public float nonRigidbodyMultiplyer;
		public float rigidbodyMultiplier;
		public float deformSize;
		private Vector3[] meshVerts;
		private Vector3[] originalVerts;
		private int amountOfVerts;
		public Transform thisTransform;
		private Rigidbody thisRigidbody;
		private float thisMass;
		private float impact;
		public string ignoreTag;
		public bool useParticles;
		public ParticleSystem[] particles;
		public bool useSpecificMultiplier;
		public string multiplierTag;
		public float specificMultiplier;	
		public bool useSeperateHood;
		public float hoodUpMoveDeformSize;
		private MeshFilter hoodMesh;
		private int amountOfHoodVerts;
		private Vector3[] hoodVerts;
		private Vector3[] originalHoodVerts;
		public float hoodMoveUpAmount;
		public float minDistanceForUpMove;
		public bool useItweenMovement;
		public float moveAmount;
		public float hoodUpMax;
		private float totalHoodUp;
		private float farthestHoodX;

		public bool useVertexShader;




		public float amountOfDamage;
private Color[] colorsArray;
private Color[] originalColor;

public Color[] hoodColorsArray;
public Color[] originalHoodColor;
	
	
	void Start (){



		// originalStuffs must run after LateStart because it reads colorsArray and hoodMesh, which
		// LateStart assigns.
		Invoke("LateStart", 0.2f);
		Invoke("originalStuffs", 0.21f);
		
	}
	void originalStuffs(){

		originalVerts = new Vector3[deformMesh.mesh.vertices.Length];
		// Copying into a separate array keeps the snapshot apart from later edits to the working
		// vertices.
		System.Array.Copy(deformMesh.mesh.vertices,originalVerts, originalVerts.Length);
		
		if(useVertexShader){
			originalColor = new Color[colorsArray.Length];
			System.Array.Copy(colorsArray,originalColor, originalColor.Length);
		}
		
		if(useSeperateHood){
			originalHoodVerts = new Vector3[hoodMesh.mesh.vertices.Length];
			originalHoodColor = new Color[hoodColorsArray.Length];
			System.Array.Copy(hoodMesh.mesh.vertices,originalHoodVerts, originalHoodVerts.Length);
			System.Array.Copy(hoodColorsArray,originalHoodColor, originalHoodColor.Length);
		}
		
		
	}
	
	void LateStart () {
		
		
		meshVerts = deformMesh.mesh.vertices;
		amountOfVerts = meshVerts.Length;
		thisRigidbody = GetComponent<Rigidbody>();
		thisMass = GetComponent<Rigidbody>().mass;
		
		if(useSeperateHood){
			// The hood is expected to be a child named "Hood" under the deformed mesh's transform.
			hoodMesh = deformMesh.transform.FindChild("Hood").GetComponent<MeshFilter>();
			hoodVerts = hoodMesh.mesh.vertices;
		    amountOfHoodVerts = hoodVerts.Length;
		}
		
		if(useVertexShader){
			colorsArray = deformMesh.mesh.colors;
			if(useSeperateHood){
				hoodColorsArray = hoodMesh.mesh.colors;
			}
		}

		// Collisions before this point are ignored because canDeform is still false.
		canDeform = true;

	}

bool canDeform;

public void Reset (){

	// Deformation is paused while the mesh is restored, so a collision cannot write a
	// half-restored mesh.
	canDeform = false;
	deformMesh.mesh.vertices = originalVerts;
	if(useSeperateHood)hoodMesh.mesh.vertices = originalHoodVerts;
	
	deformMesh.mesh.RecalculateBounds();
	if(useSeperateHood)hoodMesh.mesh.RecalculateBounds();
	
	if(useVertexShader)System.Array.Copy(originalColor,colorsArray, colorsArray.Length);
	
	if(useSeperateHood && useVertexShader){
	System.Array.Copy(originalHoodColor,hoodColorsArray, hoodColorsArray.Length);
	hoodMesh.mesh.colors = hoodColorsArray;
	}
	if(useVertexShader)deformMesh.mesh.colors = colorsArray;
	
	// The working arrays are read back from the restored mesh, so later dents start from the
	// original shape.
	meshVerts = deformMesh.mesh.vertices;
	if(useSeperateHood)hoodVerts = hoodMesh.mesh.vertices;
	
	amountOfDamage = 0;
	
	canDeform = true;

}
	 	
void OnCollisionEnter (Collision collider) {
	
	if(canDeform){
		    
		// Objects with ignoreTag or the MainCamera tag cause no damage.
		if(collider.gameObject.tag != ignoreTag && collider.gameObject.tag != "MainCamera"){
			
			if(collider.gameObject.GetComponent<Rigidbody>()){
				// Mass 2, strength 0.1 and rigidbodyMultiplier 0.5 give an impact of 0.1.
				impact = collider.rigidbody.mass * strength * rigidbodyMultiplier;
				
				if(useSpecificMultiplier && collider.gameObject.tag == multiplierTag){
					impact *= specificMultiplier;
				}
			}else{
				impact = (nonRigidbodyMultiplyer * strength);
			}
			
			foreach(ContactPoint contact in collider.contacts){
				
				if(useParticles){
					// Only the first particle system is moved to the contact point; every system
					// emits a count equal to the rounded relative speed.
					particles[0].transform.position = contact.point;
					foreach(ParticleSystem ps in particles){
						ps.Emit(Mathf.RoundToInt(collider.relativeVelocity.magnitude));
					}
				}		
				
				Vector3 transformPoint = thisTransform.InverseTransformPoint(contact.point);
				// The direction is in local space and is not normalised, so faster impacts push
				// vertices further.
				Vector3 direction = thisTransform.InverseTransformDirection(collider.relativeVelocity);
				float impactSpeed = collider.relativeVelocity.magnitude;
				// Speed is added once per contact point, so a collision with 3 contacts at speed
				// 10 adds 30.
				amountOfDamage += impactSpeed;
				for(int i = 0; i < amountOfVerts; i ++){			
					float dist = Vector3.Distance(transformPoint, meshVerts[i]);
		
					if(dist <= deformSize){
						// Falloff is linear: with deformSize 1, impact 0.4 and a vertex 0.25 away,
						// partial is 0.3; at exactly deformSize it is 0.
						float strengthMultiplier = (dist/deformSize);
						float partial = impact - (impact * strengthMultiplier);
						
						float x = 1;
						float y = 1;
						float z = 1;
						
						// On each axis a vertex moves only when its coordinate does not share the
						// sign of the impact direction on that axis.
						if(direction.x < 0 && meshVerts[i].x < 0 || direction.x > 0 && meshVerts[i].x > 0){
							x = 0;
						}
						if(direction.y < 0 && meshVerts[i].y < 0 || direction.y > 0 && meshVerts[i].y > 0){
							y = 0;
						}
						
						if(direction.z < 0 && meshVerts[i].z < 0 || direction.z > 0 && meshVerts[i].z > 0){
							z = 0;
						}
					
					meshVerts[i] = new Vector3 (meshVerts[i].x - (direction.x * partial * x), meshVerts[i].y - (direction.y * partial * y) , meshVerts[i].z - (direction.z * partial * z));
				
					if(useVertexShader){
						// Red drops by impactSpeed/45, so speed 9 lowers it by 0.2; green, blue
						// and alpha are set to 0.
						colorsArray[i] = new Color(colorsArray[i].r - (impactSpeed/45), 0,0, 0);
					}
					
					}
					
				}
				
						
				if(useSeperateHood){
					
					Vector3 hoodPoint = hoodMesh.transform.InverseTransformPoint(contact.point);
					
					// The hood tilts about local x to minus the absolute value of moveAmount times
					// direction.y over 0.2 seconds, then returnHood is called.
					iTween.RotateTo(hoodMesh.gameObject, iTween.Hash("x", -Mathf.Abs(moveAmount*direction.y), "isLocal", true, "easeType", "easeOutSine", "time", 0.2f, "OnCompleteTarget", gameObject, "OnComplete", "returnHood"));
					float farDistX = 0;
				for(int i = 0; i < amountOfHoodVerts; i ++){	
					
					float hooddist = Vector3.Distance(hoodPoint, hoodVerts[i]);
					float hoodDistZ = Mathf.Abs(hoodPoint.y - hoodVerts[i].y);
					float hoodDistX = Mathf.Abs(hoodPoint.x - hoodVerts[i].x);
					
					if(hoodDistX > farDistX){
						farDistX = hoodDistX;
					}
										
					float upMoveWeight = 0;
						// On the first hood hit farthestHoodX is 0, so the hoodUpMoveDeformSize
						// formula applies. Later hits compare the vertex with the previous hit's
						// farthest x distance and fold the ratio so it peaks at the middle: a
						// ratio of 0.3 gives 0.6 and 0.8 gives 0.4.
						if(farthestHoodX == 0){
							upMoveWeight = (hoodUpMoveDeformSize - (hoodDistX/hoodUpMoveDeformSize)) + 0.2f;
						}else{
							upMoveWeight = (hoodDistX/farthestHoodX);
							if( upMoveWeight > 0.5f){
							upMoveWeight = 1 - upMoveWeight;
							}
							
							upMoveWeight*=2;
						}
						upMoveWeight = Mathf.Clamp(upMoveWeight, 0, 1);
						
					if(hooddist <= deformSize){
						float strengthMultiplier = (hooddist/deformSize);
						float partial = impact - (impact * strengthMultiplier);
						// Hood vertices move on every axis, with no sign test per axis.
						hoodVerts[i] = new Vector3 (hoodVerts[i].x - (direction.x * partial), hoodVerts[i].y - (direction.y * partial) , hoodVerts[i].z - (direction.z * partial));
					
					if(useVertexShader){
						hoodColorsArray[i] = new Color(hoodColorsArray[i].r - (impactSpeed/45), 0,0, 0);
					}
					}
					
					// Vertices whose y distance lies between minDistanceForUpMove and
					// hoodUpMoveDeformSize are lifted along z while they are still below
					// hoodUpMax.
					if(hoodDistZ <= hoodUpMoveDeformSize && hoodDistZ >= minDistanceForUpMove && hoodVerts[i].z < hoodUpMax){
						hoodVerts[i] = new Vector3 (hoodVerts[i].x, hoodVerts[i].y , hoodVerts[i].z + (Mathf.Abs(hoodMoveUpAmount * direction.y * upMoveWeight)));

					}
					
				}
				// The widest x distance is kept to weight the next contact.
				farthestHoodX = farDistX;
				}
				
				
			}
			
			
			
			// Vertices are written back once after all contacts; RecalculateBounds keeps culling
			// in line with the dented shape.
			deformMesh.mesh.vertices = meshVerts;
			deformMesh.mesh.RecalculateBounds();
			
			if(useSeperateHood){
				hoodMesh.mesh.vertices = hoodVerts;
				hoodMesh.mesh.RecalculateBounds();
				if(useVertexShader){
					hoodMesh.mesh.colors = hoodColorsArray;
				}
			}
			if(useVertexShader){
				deformMesh.mesh.colors = colorsArray;
			}
		}
	}
}


void returnHood (){
	// The hood swings back to a local x angle of 0 over 0.8 seconds with a bounce.
	iTween.RotateTo(hoodMesh.gameObject, iTween.Hash( "x", 0, "isLocal", true, "easeType", "easeOutBounce", "time", 0.8f));
	}
}
