/*
 * Describes the purchasable store packages and keeps one shared catalogue of them, built lazily.
 * Each package pairs an eIAP id with a description, a cash reward, a free cash reward and a price
 * value. Callers fetch a single package by id through GetIAPPackage, which scans that catalogue.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPPackage
{

	private eIAP _id;

	private string _description;

	private int _cashReward;

	private int _freeCashReward;

	private float _realValue;

    /// <summary>
    /// Filled on the first read of Packages and reused by every later caller.
    /// </summary>
    private static List<IAPPackage> _packages;

	public IAPPackage (eIAP id, string description, int cashReward, int freecashReward, float realValue)
	{
		_id = id;
		_description = description;
		_cashReward = cashReward;
		_freeCashReward = freecashReward;
		_realValue = realValue;
	}

	public eIAP ID {
		get {
			return _id;
		}
	}

	public string Description {
		get {
			return _description;
		}
	}
	
	public int CashReward {
		get {
			return _cashReward;
		}
	}

	public int FreeCashReward {
		get {
			return _freeCashReward;
		}
	}
	
	public float RealValue {
		get {
			return _realValue;
		}
	}

    public static List<IAPPackage> Packages
    {
        get
        {
            // The catalogue is built only once, and every caller receives the same list instance.
            if (_packages == null)
            {
                _packages = new List<IAPPackage>();
                _packages.Add(new IAPPackage(eIAP.pack_double_cash, string.Empty, 100, 0, 1.00f));
                _packages.Add(new IAPPackage(eIAP.pack_0, string.Empty, 40000, 0, 5.00f));
                _packages.Add(new IAPPackage(eIAP.pack_1, string.Empty, 70000, 0, 8.00f));
                _packages.Add(new IAPPackage(eIAP.pack_2, string.Empty, 110000, 0, 12.00f));
                _packages.Add(new IAPPackage(eIAP.pack_3, string.Empty, 150000, 0, 15.00f));
                _packages.Add(new IAPPackage(eIAP.pack_4, string.Empty, 300000, 0, 20.00f));
                // These two entries grant no cash, and free_cash also has a zero price value.
                _packages.Add(new IAPPackage(eIAP.energie_upgrade, string.Empty, 0, 0, 1.99f));
                _packages.Add(new IAPPackage(eIAP.free_cash, string.Empty, 0, 0, 0f));
                _packages.Add(new IAPPackage(eIAP.go_premium, "No more keys,\nno more ads!!", 0, 0, 5.99f));
            }
            return _packages;
        }
    }

    /// <summary>
    /// Linear scan that returns the first package with a matching id, or null when the id is not in
    /// the catalogue.
    /// </summary>
    public static IAPPackage GetIAPPackage(eIAP id)
    {
        foreach (IAPPackage p in Packages)
        {
            if (p != null && p.ID == id)
                return p;
        }
        return null;
    }

}
