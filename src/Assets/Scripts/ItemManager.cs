/*
 * Holds a static table of damage per disaster and item material, filled in Start. getDamage looks
 * up an entry and adds a bonus that grows with the day count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {
	/// <summary>
	/// The outer key is a disaster name and the inner key a material. getDamage throws
	/// KeyNotFoundException for any pair not added here, and the table is null until some
	/// ItemManager's Start has run.
	/// </summary>
	private static Dictionary<string, Dictionary<string, int>> damageTable;
	// Use this for initialization
	void Start () {
		buildTable ();
	}
	
	// Creates the damage dictionary data
	void buildTable() {
		// Each call builds a new dictionary, so running it again never hits duplicate-key errors
		// from Add.
		damageTable = new Dictionary<string, Dictionary<string, int>>();
		
		// --------------- ALIEN  ---------------
		damageTable.Add("Alien" , new Dictionary<string, int>());
		
		// Every disaster lists the same eight materials, so a new material must be added to each
		// block.
		damageTable["Alien"].Add( "Glass"	, 5 );
		damageTable["Alien"].Add( "Metal"	, 5 );
		damageTable["Alien"].Add( "Plastic"	, 0 );
		damageTable["Alien"].Add( "Snow"	, 5 );
		damageTable["Alien"].Add( "Stone"	, 5 );
		damageTable["Alien"].Add( "Straw"	, 10 );
		damageTable["Alien"].Add( "Wood"	, 10 );
		damageTable["Alien"].Add( "TV"	, 10 );
		
		// --------------- ALIEN BEAM  ---------------
		damageTable.Add("AlienBeam" , new Dictionary<string, int>());
		
		// AlienBeam deals 100, and Item clamps life to 0 through 100, so one hit destroys any item
		// even at full life.
		damageTable["AlienBeam"].Add( "Glass"	, 100 );
		damageTable["AlienBeam"].Add( "Metal"	, 100 );
		damageTable["AlienBeam"].Add( "Plastic"	, 100 );
		damageTable["AlienBeam"].Add( "Snow"	, 100 );
		damageTable["AlienBeam"].Add( "Stone"	, 100 );
		damageTable["AlienBeam"].Add( "Straw"	, 100 );
		damageTable["AlienBeam"].Add( "Wood"	, 100 );
		damageTable["AlienBeam"].Add( "TV"	, 100 );
		
		// --------------- EARTHQUAKE  ---------------
		damageTable.Add("Earthquake" , new Dictionary<string, int>());
		
		damageTable["Earthquake"].Add( "Glass"	, 5 );
		damageTable["Earthquake"].Add( "Metal"	, 2 );
		damageTable["Earthquake"].Add( "Plastic", 2 );
		damageTable["Earthquake"].Add( "Snow"	, 5 );
		damageTable["Earthquake"].Add( "Stone"	, 10 );
		damageTable["Earthquake"].Add( "Straw"	, 2 );
		damageTable["Earthquake"].Add( "Wood"	, 2 );
		damageTable["Earthquake"].Add( "TV"	, 5 );
		
		// --------------- FLOOD  ---------------
		damageTable.Add("Flood" , new Dictionary<string, int>());
		
		damageTable["Flood"].Add( "Glass"	, 2 );
		damageTable["Flood"].Add( "Metal"	, 10 );
		damageTable["Flood"].Add( "Plastic"	, 2 );
		damageTable["Flood"].Add( "Snow"	, 2 );
		damageTable["Flood"].Add( "Stone"	, 2 );
		damageTable["Flood"].Add( "Straw"	, 2 );
		// Flood gives Wood 0, so only the day bonus damages wood.
		damageTable["Flood"].Add( "Wood"	, 0 );
		damageTable["Flood"].Add( "TV"	, 5 );
		
		// --------------- Grasshopper  ---------------
		damageTable.Add("Grasshopper" , new Dictionary<string, int>());
		
		damageTable["Grasshopper"].Add( "Glass"	, 5 );
		damageTable["Grasshopper"].Add( "Metal"	, 0 );
		damageTable["Grasshopper"].Add( "Plastic", 5 );
		damageTable["Grasshopper"].Add( "Snow"	, 5 );
		damageTable["Grasshopper"].Add( "Stone"	, 0 );
		damageTable["Grasshopper"].Add( "Straw"	, 25 );
		damageTable["Grasshopper"].Add( "Wood"	, 10 );
		damageTable["Grasshopper"].Add( "TV"	, 10 );
		
		// --------------- METEOR ---------------
		damageTable.Add("Meteor" , new Dictionary<string, int>());
		
		// Meteor leaves Metal unharmed but takes half the life of a full glass, snow, stone or TV
		// item.
		damageTable["Meteor"].Add( "Glass"	, 50 );
		damageTable["Meteor"].Add( "Metal"	, 0 );
		damageTable["Meteor"].Add( "Plastic", 25 );
		damageTable["Meteor"].Add( "Snow"	, 50 );
		damageTable["Meteor"].Add( "Stone"	, 50 );
		damageTable["Meteor"].Add( "Straw"	, 25 );
		damageTable["Meteor"].Add( "Wood"	, 25 );
		damageTable["Meteor"].Add( "TV"	, 50 );
		
		// --------------- RAIN ---------------
		damageTable.Add("Rain" , new Dictionary<string, int>());
		
		damageTable["Rain"].Add( "Glass"	, 0 );
		damageTable["Rain"].Add( "Metal"	, 1 );
		damageTable["Rain"].Add( "Plastic"	, 3 );
		damageTable["Rain"].Add( "Snow"		, 5 );
		damageTable["Rain"].Add( "Stone"	, 3 );
		damageTable["Rain"].Add( "Straw"	, 3 );
		damageTable["Rain"].Add( "Wood"		, 1 );
		damageTable["Rain"].Add( "TV"	, 5 );
		
		// --------------- SNOW ---------------
		damageTable.Add("Snow" , new Dictionary<string, int>());
		
		damageTable["Snow"].Add( "Glass"	, 3 );
		damageTable["Snow"].Add( "Metal"	, 1 );
		damageTable["Snow"].Add( "Plastic"	, 3 );
		// This negative value heals: Item.changeLife subtracts it, so a Snow item gains 5 life,
		// capped at 100, shown in green.
		damageTable["Snow"].Add( "Snow"		, -5 );
		damageTable["Snow"].Add( "Stone"	, 3 );
		damageTable["Snow"].Add( "Straw"	, 1 );
		damageTable["Snow"].Add( "Wood"		, 3 );
		damageTable["Snow"].Add( "TV"	, 3 );
	}
	
	/// <summary>
	/// Adding a number to balance damage when the truck is old!
	/// </summary>
	/// <param name="disaster">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="item">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public static int getDamage(string disaster, string item) {	
		// The bonus is one point per full ten days: day 9 adds 0, day 23 adds 2. From day 50, Snow
		// on Snow no longer heals.
		return damageTable[disaster][item] + Mathf.FloorToInt(Clock.getDay() / 10) * 1;
	}
}
