/*
 * Shows the player's selected vehicle and weapon in the garage. RefreshVehicle destroys any
 * previous model, instantiates the selected vehicle prefab under this object at the origin turned
 * -90° around Y, then calls RefreshWeapon to attach a fresh weapon instance. RefreshWeapon needs a
 * vehicle to exist. A selected weapon of None is changed to MachineGun in the player's data.
 */
using UnityEngine;


public class GarageScene : MonoBehaviour{

	Vehicle vehicle;
	Weapon weapon;
	
	public GameObject[] zombies;
	
	public void RefreshVehicle()
	{
		
		if (this.vehicle != null)
		{
			GameObject.Destroy(this.vehicle.gameObject);
			this.vehicle = null;
		}
		
		this.vehicle = GameObject.Instantiate(CGame.Instance.GetVehiclePrefab(CGame.Instance.player.SelectedVehicleID)) as Vehicle;
		this.vehicle.transform.parent = this.transform;
		this.vehicle.transform.position = new Vector3(0, 0, 0);
		this.vehicle.transform.eulerAngles = new Vector3(0,-90f,0);
		this.vehicle.InitInGarage();
		RefreshWeapon();
		
	}
	public void RefreshWeapon()
	{
		if (this.weapon != null)
		{
			GameObject.Destroy(this.weapon.gameObject);
			this.weapon = null;
		}
		if(CGame.Instance.player.SelectedWeaponID==Weapon.eWeaponID.None)
			CGame.Instance.player.SelectedWeaponID = Weapon.eWeaponID.MachineGun;
		this.weapon = GameObject.Instantiate(CGame.Instance.GetWeaponPrefab(CGame.Instance.player.SelectedWeaponID)) as Weapon;
		this.vehicle.SetWeapon(this.weapon);
	}
	
	public Vector3 GetWeaponPosition()
	{
		if (this.vehicle != null)
			return this.vehicle.weaponParent.position;
		// Returns the origin when no vehicle has been built yet.
		return Vector3.zero;
	}
}
