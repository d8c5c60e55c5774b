/*
 * Fills one leaderboard row: the rank with a trailing period, the name, the points, the background
 * sprite and the profile picture. The picture is read from a PNG cached under the app's persistent
 * data path and keyed by account ID. If that file is absent, the picture is requested from the
 * Facebook Graph API at 97 by 98 pixels, written to the same cache path and shown. A cell called
 * without an account ID keeps whatever picture it already had.
 */
using Facebook.Unity;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HighScoreCell : MonoBehaviour
{
    public TextMesh number;
    public SpriteRenderer profilePicture;
    public TextMesh facebookName;
    public TextMesh points;
    public SpriteRenderer background;
    public Sprite redBackgroundSprite;
    public Sprite playerRedBackgroundSprite;
    public Sprite playerGrayBackgroundSprite;

    public void SetValue(int number, string name, string points, bool isRed, bool isPlayer, string account_id = null)
    {
        this.facebookName.text = name;
        this.points.text = points;
        this.number.text = number + ".";

        // Red rows turn all three texts white and pick a red background. Gray rows change only the
        // background, and only for the player, so a gray non-player row keeps its current sprite
        // and colors.
        if (isRed)
        {
            this.number.color = Color.white;
            this.facebookName.color = Color.white;
            this.points.color = Color.white;

            if (isPlayer)
            {
                this.background.sprite = this.playerRedBackgroundSprite;
            }
            else
            {
                this.background.sprite = this.redBackgroundSprite;
            }
        }
        else if (isPlayer)
        {
            this.background.sprite = this.playerGrayBackgroundSprite;
        }

        if (account_id != null)
        {
            string profile_picture_source_name = Application.persistentDataPath + "/profile_picture_" + account_id + ".png";

            if (File.Exists(profile_picture_source_name))
            {
                FileStream file = File.Open(profile_picture_source_name, FileMode.Open);
                BinaryReader binReader = new BinaryReader(file);
                byte[] read_data = binReader.ReadBytes((int)file.Length);
                file.Close();

                // LoadImage resizes the texture to the decoded image, so the starting size is
                // replaced. The sprite rect then takes the 97 by 98 region from the bottom-left
                // corner, with the pivot at that corner.
                Texture2D scoreTexture = new Texture2D(97, 98);
                scoreTexture.LoadImage(read_data);

                this.profilePicture.sprite = Sprite.Create(scoreTexture, new Rect(Vector2.zero, new Vector2(97, 98)), Vector2.zero);
            }
            else
            {
                // The call is asynchronous and its callback runs later. On an error the callback
                // only logs it, and the picture stays unchanged.
                FB.API("/" + account_id + "/picture", HttpMethod.GET,
                (IGraphResult res) =>
                {
                    if (res.Error != null)
                    {
                        print(res.Error);
                    }
                    else
                    {
                        if (res.Texture != null)
                        {
                            byte[] result = res.Texture.EncodeToPNG();
                            FileStream file = File.Open(profile_picture_source_name, FileMode.Create);
                            BinaryWriter writer = new BinaryWriter(file);
                            writer.Write(result);
                            file.Close();

                            this.profilePicture.sprite = Sprite.Create(res.Texture, new Rect(Vector2.zero, new Vector2(97, 98)), Vector2.zero);
                        }
                    }
                },
                new Dictionary<string, string>() {
                { "height", "98" },
                { "width", "97" }
            });
            }
        }
    }
}
