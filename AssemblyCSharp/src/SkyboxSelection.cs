/*
 * Start picks the scene skybox from the map id: 0, 1 and 2 select mat1, mat2 and mat3, and any
 * other id leaves the skybox unchanged.
 */
using UnityEngine;

[System.Serializable]
public class SkyboxSelection : MonoBehaviour {

public Material mat1;
  public int selection;
  public Material mat2;
  public Material mat3;


 public void Start()
 {
   selection = GameMenu.playerController.mapId;
   if(selection == 0)
     RenderSettings.skybox = mat1;

   if(selection == 1)
     RenderSettings.skybox = mat2;

    if(selection == 2)
     RenderSettings.skybox = mat3;

 }


	public void Main () {}

} // SkyboxSelection class
