using System.Drawing;

class BackImage : IDraw
{
    Bitmap bm = new Bitmap("battle_Back.png");

    public void draw(Graphics g)
    {
        // Fills a fixed 900x600 area whatever the image size.
        g.DrawImage(bm, 0, 0, 900, 600);
    }
}
