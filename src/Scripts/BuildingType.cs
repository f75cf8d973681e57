/*
 * Building kinds, numbered from zero in declaration order, with Bank first and ArcticBase last.
 */
using UnityEngine;

public enum BuildingType {
	Bank,
	ParkingHouse,
	Hospital,
	ServiceStation,
	FireStation,
	Museum,
	BikeShop,
	PizzaPlace,
	BurglarSecretHideout,
	PoliceStation,
	Hotel,
	Mansion,
	MovieTheatre,
	School,
	Scrapyard,
	Skyscraper,
	SuperMarket,
	TownHall,
	ToyShop,
	TvStudio,
	Vet,
	ArcticBase
}
