/*
 * Holds the fun-fact text shown for each unlocked fruit or vegetable, keyed by the same resource
 * keys the field data uses, such as "AppleResource". The class has no behaviour of its own and
 * serves only as a home for one shared static table. NewResourcePopup looks a key up with
 * TryGetValue, shows the text as the popup description and reuses it as the share message. A key
 * with no entry leaves that popup's description unchanged and its share message empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterestingFacts : MonoBehaviour{


/// <summary>
/// Each embedded "\n" is a deliberate line break that sizes the fact to the popup's text box.
/// OnShareClicked turns those breaks into "%20" before sharing, so a fact must not rely on them to
/// separate words. The field is public, static and mutable, so any script can add or replace
/// entries at runtime. A new resource needs an entry whose key matches its resource key exactly,
/// including the "Resource" suffix, or it gets no fact.
/// </summary>
public static Dictionary<string, string> FactsDictionary = new Dictionary<string, string>(){
		{ "AppleResource", "Apples are actually\npart of the rose family,\njust like pears and plums." },
		{ "BananaResource", "The scientific name\nfor banana is musa sapientum,\nwhich means\n“fruit of the wise men”" },
		{ "StrawberryResource", "Strawberries\nare the only fruit\nthat wear their seeds\non the outside." },
		{ "OnionResource", "In the Middle Ages, onions\nwere an acceptable form\nof currency, and was used\nto pay for rent, goods,\nservices and even as gifts!" },
		{ "PumpkinResource", "The name pumpkin\ncomes from the Greek word\n‘pepon’,\nmeaning ‘large melon’." },
		{ "PeasResource", "Bioplastics can be made\nusing pea starch." },
		{ "RaspberryResource", "May 3rd is\nNational Raspberry Popover\nand Tart Day." },
		{ "ChampignonResource", "Champignons are made up\nof around 90% water." },
		{ "CarrotResource", "People first grew carrots\nas medicine, not food,\nfor a variety of ailments." },
		{ "PlumResource", "The Chinese believe\nplums symbolize\ngood fortune." },
		{ "BroccoliResource", "The word broccoli\ncomes from the Latin word\nbrachium\nand the Italian word braccio,\nwhich means “arm”." },
		{ "CranberryResource", "The cranberry is one\nof only three native fruits\ncultivated in North America.\nOthers include the blueberry\nand Concord grape." },
		{ "BeansResource", "Cooked beans can be frozen\nfor up to six months.\nThaw them overnight\nin the fridge\n before reheating." },
		{ "GrapefruitResource", "A grapefruit\nis made of 75% juice." },
		{ "CornResource", "Corn\nis a domesticated grass,\nnow  does not exist\nin the wild." },
		{ "LeekResource", "Leek is the national\nemblem of Wales.\nLegend has it that St. David\nordered his soldiers to wear\nleek on their helmets." },
		{ "EggplantResource", "Eggplants\naren’t REALLY vegetables,\nthey’re berries." },
		{ "PineappleResource", "It takes almost 3 years\nfor a single pineapple\nto reach maturation." },
		{ "KiwiResource", "Kiwifruit is a berry" },
		{ "FigsResource", "Fig trees have no blossoms\non their branches.\nThe blossom is\ninside of the fruit!" },
		{ "PepperResource", "Pepper has been used\nin cooking\nfor over 2000 years!" },
		{ "GarnetResource", "The word pomegranate\nmeans apple\nwith many seeds." },
		{ "AsparagusResource", "For asparagus\nit takes three years\nfrom seed to harvest." },
		{ "AvocadoResource", "Avocados contain four grams\nof protein, making them\nthe fruit with the highest\nprotein content!" },
		{ "CoconutResource", "The coconut palm\ncan grow up to\n30 m (98 ft) tall\nand the leave fronds\n4–6 m (13.1–19.7 ft) long." },
		{ "PhysalisResource", "Physalis fruit is a good\nsource of vitamin C,\nbeta-carotene, iron, calcium\nand trace amounts\nof B vitamins." },
		{ "DragonResource", "Dragon fruit juice\nis an excellent agent\nfor treating colored hair." },
		{ "ArtichokeResource", "In 1947 Marilyn Monroe,\nthen still going by her\ngiven name Norma Jean,\nwas crowned Castroville’s\nfirst Artichoke Queen." },
		{ "PassionFruitResource", "The Amazon is home to\nmore than two hundred\nspecies of passion plants" },
		{ "GuavaResource", "Guava is an excellent source\nof antioxidant vitаmin-C.\n100g fresh fruit provides more\nthan 3 times the DRI\n(daily-recommended intake)." }
	};
}
