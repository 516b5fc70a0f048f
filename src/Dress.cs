/*
 * Serializable dress item record; DressController matches it by no and type and loads thumb
 * through Resources. The constructor leaves is_used false.
 */
using UnityEngine;
using System;

[Serializable] 
public class Dress {

    public int id;
    public int no;
    public string thumb;
    public string type;
    public string img;
    public int star;
    public bool is_used;

    public Dress(int _id, int _no, string _type, string _thumb, string _img, int _star)
	{
        id = _id;
        no = _no;
        type = _type;
        thumb = _thumb;
        img = _img;
        star = _star;
	}
}
