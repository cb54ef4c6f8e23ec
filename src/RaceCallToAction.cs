/*
 * Exposes the text and image keys of a race call-to-action document. Replay is a shared instance
 * built from an empty document.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceCallToAction : BaseModel
{
    public RaceCallToAction (IDictionary<string, object> doc) : base(doc) { }
    public static readonly RaceCallToAction Replay = new RaceCallToAction(new Dictionary<string, object>());

    public string Title     { get { return GetString("ti"); } }
    public string Description { get { return GetString("ds"); } }
    public bool IsOnlinePicture
    {
        // True only for a non-empty picture that starts with "http", which also matches "https"
        // links. Any other value is treated as a local name.
        get { return string.IsNullOrEmpty(Picture) ? false : Picture.StartsWith("http"); }
    }
    public string Picture
    {
        get
        {
            string picture = GetString("pc");
            return picture;
        }
    }
    public string RankText { get { return GetString("rn"); } }

    public string ShieldIcon
    {
        get
        {
            string shieldIcon = GetString("ic");
            return shieldIcon;
        }
    }
    public string Arrow
    {
        get
        {
            string arrow = GetString("ar");
            return arrow;
        }
    }

    public override string ToString()
    {
        return string.Format("[RaceCallToAction: Title={0}, Description={1}, Picture={2}, RankText={3}, ShieldIcon={4}, Arrow={5}]"
            , Title, Description, Picture, RankText, ShieldIcon, Arrow);
    }
}
