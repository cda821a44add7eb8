/*
 * Moves a map figure along graph edges, one queued hop at a time. TravelToNamedVertex asks the map
 * for a path and queues one instruction per edge. Whenever the figure is idle, Update takes the
 * next instruction. ProcessInstruction caches that hop's edge and end vertex and turns the figure
 * to face along it. Travel then moves the figure along the edge curve each frame until it reaches
 * the end vertex. SetState stamps the time that travel progress is measured from, and on reaching
 * a named destination it triggers that vertex's choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvlaLor;

public class FigureController : MonoBehaviour
{
    /// <summary>
    /// Idle is set at the end of a hop; IdleNOOP means the queue was empty on an idle frame, and it
    /// is the only state that accepts a travel command.
    /// </summary>
    public enum State { Idle, IdleNOOP, PreJump, Traveling, PostJump, Resting }

    public State state;
    float stateStartedTime;
    Queue<Instruction> instructionQueue = new Queue<Instruction>();
    /// <summary>
    /// Advanced by frame deltas during travel and reset to the state start time, so elapsed travel
    /// time is pseudoTime minus stateStartedTime.
    /// </summary>
    float pseudoTime;

    public float pseudoAccPower = 1.4f;
    /// <summary>
    /// Multiplied by the curve length to give the crossing time, so larger values are slower: a
    /// 2-unit edge at 0.85 takes 1.7 seconds.
    /// </summary>
    public float speed = 0.85f;

    public int onVertex;
    public string vertexDestination = string.Empty;

    /// <summary>
    /// The hop in progress, cached by ProcessInstruction and read every frame by Travel.
    /// </summary>
    GameObject __edge;
    GameObject __startVertex;
    GameObject __endVertex;
    bool __reverseDirection;
    float __travelDuration;

    public struct Instruction
    {
        /// <summary>
        /// A startVertex of 0 means the hop starts from the figure's current vertex; the map
        /// numbers its vertices from 1.
        /// </summary>
        public int startVertex, endVertex, edge;
        public Instruction(int startVertex, int endVertex, int edge)
        {
            this.startVertex = startVertex;
            this.endVertex = endVertex;
            this.edge = edge;
        }
    };

    public void TravelToNamedVertex(string vertexName)
    {
        if (state != State.IdleNOOP)
        {
            Debug.LogWarning("Figure cannot be issued travel command at this time");
            return;
        }

        // Kept so that SetState can notice arrival and fire the destination's choice.
        vertexDestination = vertexName;

        MapMaster mapMaster = GameObject.FindGameObjectWithTag("map-master").GetComponent<MapMaster>();
        // The stack pops in travel order, first hop first. An unknown name maps to 0, and an
        // unreachable target gives an empty stack, so nothing is queued.
        Stack<MapMaster.PathData> path = mapMaster.GetGraphPath(onVertex, mapMaster.GetVertexIDByName(vertexName));

        while (path.Count > 0)
        {
            MapMaster.PathData step = path.Pop();
            // Start vertex 0 lets each hop begin wherever the previous one ended.
            QueueInstruction(new Instruction(0, step.vertex, step.edge));
        }
    }
    public void QueueInstruction(Instruction ins)
    {
        instructionQueue.Enqueue(ins);
    }
    public void ClearInstructionQueue()
    {
        instructionQueue.Clear();
    }

    public void JumpToVertex(int vertex)
    {
        // Jumping is refused mid-travel so the cached hop and onVertex stay consistent.
        if (state != State.Idle && state != State.IdleNOOP)
            return;
        onVertex = vertex;
        transform.position = StoryController.Instance.MapMaster.GetVertexObject(vertex).transform.position;
    }

    void SetState(State newstate)
    {
        state = newstate;
        stateStartedTime = Time.time;
        pseudoTime = stateStartedTime;

        int vertexID = 0;
        if (vertexDestination != string.Empty)
        {
            vertexID = StoryController.Instance.MapMaster.GetVertexIDByName(vertexDestination);
        }
        // Travel calls SetState(Idle) before it updates onVertex, so arrival is seen on the next
        // frame, when Update sets IdleNOOP. The destination is cleared before the choice is
        // triggered, so the choice fires only once.
        if (vertexDestination != string.Empty && vertexID == onVertex)
        {
            vertexDestination = string.Empty;
            GameObject onVertexGO = StoryController.Instance.MapMaster.GetVertexObject(vertexID);
            onVertexGO.GetComponent<MapChoiceView>().TriggerChoice();
        }
    }
    void ProcessInstruction(Instruction ins)
    {
        __edge = StoryController.Instance.MapMaster.GetEdgeObject(ins.edge);

        if (ins.startVertex == 0)
        {
            ins.startVertex = onVertex;
        }
        __startVertex = StoryController.Instance.MapMaster.GetVertexObject(ins.startVertex);
        __endVertex = StoryController.Instance.MapMaster.GetVertexObject( ins.endVertex);

        __travelDuration = __edge.GetComponent<MapEdgeController>().travelDuration;

        // Each edge stores its vertices in one direction; a hop that starts at the edge's end
        // vertex runs t from 1 down to 0.
        if (__edge.GetComponent<MapEdgeController>().startVertex.GetInstanceID() == __startVertex.GetInstanceID())
        {
            __reverseDirection = false;
        }
        else
        {
            __reverseDirection = true;
        }

        // Turning the yaw to 180 faces the figure left when the end vertex lies to the left of the
        // start.
        if (__startVertex.transform.position.x > __endVertex.transform.position.x)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);
        }
        else
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
        }

        SetState(State.Traveling);
    }
    void Travel()
    {
        pseudoTime += Time.deltaTime;
        float seconds = pseudoTime - stateStartedTime;

        // Unity's Vector3 == compares within a small tolerance, so the hop ends once the curve
        // point lands on the end vertex.
        if (transform.position == __endVertex.transform.position)
        {
            SetState(State.Idle);
            onVertex = __endVertex.GetComponent<MapVertexController>().vertexID;
            return;
        }

        // On a 2-unit edge at speed 0.85, 0.85 seconds in gives percentage 0.5, the curve
        // midpoint.
        float crossingTime = __edge.GetComponent<MapEdgeController>().GetDistance() * speed;
        float percentage = seconds / crossingTime;
        float t = (__reverseDirection) ? 1f - percentage : percentage;

        transform.position = __edge.GetComponent<MapEdgeController>().GetPointOnCurve(t);
    }

    void Update()
    {
        // On each idle frame the figure either starts the next hop or settles into IdleNOOP, and
        // that also re-runs the arrival check in SetState.
        if (state == State.Idle || state == State.IdleNOOP)
        {
            if (instructionQueue.Count > 0)
            {
                ProcessInstruction(instructionQueue.Dequeue());
            }
            else
            {
                SetState(State.IdleNOOP);
            }
        }
        else if (state == State.Traveling)
        {
            Travel();
        }
    }

    void SimpleStartPosition()
    {
        // Gives 0 and logs a warning if the map has no vertex by this name.
        onVertex = StoryController.Instance.MapMaster.GetVertexIDByName("grey-castle");
    }
}
