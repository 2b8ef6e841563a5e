/*
 * Loads a name list from an XML text asset when enabled, keeping the text of every element named
 * entry found two levels below the document's first node. It then pairs firstName with one of
 * these picked at random and shows the result on the optional label.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

public class NPCNames : MonoBehaviour
{
	public TextAsset nameList;	
	public UILabel nameLable;
	
	private XmlDocument xmlDoc;
	public ArrayList nameArray;
	public string firstName;
	private string lastName;
	
	private void OnEnable(){
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(nameList.text);
		ParseXML();
	}
		
	private void ParseXML(){
		XmlNodeList bundleList = xmlDoc.ChildNodes[0].ChildNodes;
        int i = 0;
				
		nameArray = new ArrayList();
		
		 foreach ( XmlNode bundle in bundleList) {
			XmlNodeList itemList = bundle.ChildNodes;
			
			foreach(XmlNode item in itemList){
				if(item.Name == "entry"){
					nameArray.Add(item.InnerText);
				}
			}
			
			i++;			
		}
		RandomName();
	}
	
	public void RandomName() {
		// The int overload of Random.Range excludes the upper bound, so the index is always within
		// the list; the list needs at least one entry.
		lastName = nameArray[Random.Range(0,nameArray.Count)].ToString();		
		if(nameLable != null){	//If we dont have a label to display the name on, it will do nothing.
			nameLable.text = firstName+" "+lastName;
		}		
	}	
}
