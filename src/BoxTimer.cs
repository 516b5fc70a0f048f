using System;

/// <summary>
/// A box bought in the shop, kept in App.my_boxs. It opens at end_date; cal_hours and cal_min hold
/// the time left as UIController last showed it.
/// </summary>
public class BoxTimer
{
    public int id;
    public DateTime end_date;
    public string cal_hours;
    public string cal_min;
}
