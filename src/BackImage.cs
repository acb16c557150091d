using System.Drawing;

class BackImage : IDraw
{
    Bitmap bm = new Bitmap("battle_Back.png");

    public void draw(Graphics g)
    {
        // Fills the whole screen whatever the image size.
        g.DrawImage(bm, 0, 0, Program.WIDTH, Program.HEIGHT);
    }
}
