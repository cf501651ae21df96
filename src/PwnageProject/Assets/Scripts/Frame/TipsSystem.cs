/*
 * Front end for TipsMediator. It finds the mediator on the given node and hides the node at
 * construction. Before each Show it reactivates the node, so the mediator's Update can run and
 * later hide it again.
 */
using UnityEngine;

public class TipsSystem
{
    private TipsMediator mediator;

    public TipsSystem(GameObject node)
    {
        mediator = node.GetComponent<TipsMediator>();
        mediator.gameObject.SetActive(false);
    }

    public void Show(string content)
    {
        mediator.gameObject.SetActive(true);
        mediator.Show(content);
    }

    public void ShowInbattle(string content)
    {
        mediator.gameObject.SetActive(true);
        mediator.ShowInBattle(content);
    }
}
